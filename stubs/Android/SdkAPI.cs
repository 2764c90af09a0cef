// Stand-in for the game-center SDK's Java API (com.aldenia.gamecenter.sdk.offline.api.SdkAPI):
// the signed-in user id comes from the environment variable GAME_UID (default 10001); the log
// switches and the puzzle-card query answer through UnitySendMessage to the SDKLinkUI object; the
// platform grants the 16th puzzle card when the environment variable GAME_PUZZLE_CARD is 1.
using System;
using UnityEngine;

namespace com.aldenia.gamecenter.sdk.offline.api
{
    public class SdkAPI
    {
        const string Receiver = "SDKLinkUI";

        public static void initAPIT(object activity, int appId, string extra)
        {
            Debug.Log("SdkAPI: initAPIT appId=" + appId);
        }

        public static string getUid()
        {
            string uid = Environment.GetEnvironmentVariable("GAME_UID");
            return string.IsNullOrEmpty(uid) ? "10001" : uid;
        }

        public static string getChannelId()
        {
            return "0";
        }

        public static void addRechargeLogT(string json, string extra)
        {
            Debug.Log("SdkAPI: recharge log " + json);
        }

        public static void showKefu()
        {
            Debug.Log("SdkAPI: customer service page (none here)");
        }

        public static void activityPage(string json, string page)
        {
            Debug.Log("SdkAPI: activity page " + page + " " + json);
        }

        // The card is granted (data 1) only with GAME_PUZZLE_CARD=1.
        public static string getPuzzlePiecesT(string callback)
        {
            string card = Environment.GetEnvironmentVariable("GAME_PUZZLE_CARD") == "1" ? "1" : "0";
            com.unity3d.player.UnityPlayer.UnitySendMessage(Receiver, callback, "{\"state\":1,\"data\":" + card + "}");
            return string.Empty;
        }

        // Every log switch on.
        public static void getLogInitT(string callback)
        {
            com.unity3d.player.UnityPlayer.UnitySendMessage(Receiver, callback, "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}");
        }
    }
}
