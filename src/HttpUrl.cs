/*
 * Builds the URLs and POST fields that HttpMsgMgr sends for each RequestType. URL_MAKE picks a GET
 * endpoint and fills in the current user ID, local record values and the per-type data argument.
 * POST_DICT supplies form fields for the one request type that posts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Scripts.Record;

public static class HttpUrl {

    /// <summary>
    /// The type of data depends on rtype: an int score for UpdateRankData, an int mail id for
    /// UpdateMailData, a ulong UID for QueryPVPPlayerInfo, a QueryPvPRankData for GetPVPRankData
    /// and an int count for GetComputerInfo. Unboxing any other type throws InvalidCastException. A
    /// type without a case returns an empty string.
    /// </summary>
    public static string URL_MAKE(HttpMsgMgr.RequestType rtype, object data) {
        string url = string.Empty;
        ulong uid = GameCenterSDK.Instance.UserID;
        switch (rtype) {
            case HttpMsgMgr.RequestType.GetSignData:
                url = string.Format("http://game-api.example/sign/sign?uid={0}&type=0",
                                    uid);
                break;
            case HttpMsgMgr.RequestType.UpdateSignData:
                url = string.Format("http://game-api.example/sign/sign?uid={0}&type=1",
                                    uid);
                break;
            case HttpMsgMgr.RequestType.GetRankData:
                url = string.Format("http://game-api.example/ranks/view?uid={0}",
                                    uid);
                break;
            case HttpMsgMgr.RequestType.UpdateRankData:
                // The "Avatar" and "Pet" prop counts serve as the role and pet ids, and their
                // levels are looked up from those ids.
                int role = PropRecord.getPropCount("Avatar");
                int pet = PropRecord.getPropCount("Pet");
                url = string.Format("http://game-api.example/ranks/score?uid={0}&name={1}&score={2}&role={3}&level={4}&petid={5}&petlevel={6}",
                                    uid,
                                    WWW.EscapeURL(PropRecord.GetString("NickName", string.Empty)),
                                    (int)data,
                                    role,
                                    PropRecord.getRoleLevel(role),
                                    pet, PropRecord.getPetLevel(pet));
                break;
            case HttpMsgMgr.RequestType.GetMailData:
                url = string.Format("http://game-api.example/mail/mailload?uid={0}",
                                    uid);
                break;
            case HttpMsgMgr.RequestType.UpdateMailData:
                url = string.Format("http://game-api.example/mail/receive?uid={0}&id={1}",
                                    uid, (int)data);
                break;
            case HttpMsgMgr.RequestType.GetRecordData:
                url = string.Format("http://game-api.example/backup/down?uid={0}",
                                    uid);
                break;
            case HttpMsgMgr.RequestType.UpdateRecordData:
                // The backup upload carries its data in the fields from POST_DICT, not in the URL.
                url = "http://game-api.example/backup/upload";
                break;
            case HttpMsgMgr.RequestType.CheckPVPServerStatus:
                int roleType = PropRecord.getPropCount("Avatar");
                url = string.Format("http://game-api.example/player/login?uid={0}&appid={1}&name={2}&role={3}&level={4}",
                                    uid, GameCenterSDK.Instance.AppId, 
                                    WWW.EscapeURL(PropRecord.GetString("NickName", string.Empty)),
                                    roleType,
                                    PropRecord.getRoleLevel(roleType));
                break;
            case HttpMsgMgr.RequestType.QueryPVPPlayerInfo:
                // Here uid is the queried player's UID taken from data; the local user's id isn't
                // sent.
                url = string.Format("http://game-api.example/player/user?uid={0}&room={1}",
                                    (ulong)data, TSingleton<PVPManager>.Instance.RoomId);
                break;
            case HttpMsgMgr.RequestType.GetPVPRankData:
                QueryPvPRankData pl = (QueryPvPRankData)data;
                url = string.Format("http://game-api.example/rooms/clear?time={0}&length={1}&token={2}",
                                    pl.time, pl.distance, pl.token);
                break;
            case HttpMsgMgr.RequestType.GetComputerInfo:
                // The level parameter is filled with the PvP RoomId.
                url = string.Format("http://game-api.example/rooms/randPlayer?count={0}&level={1}",
                                    (int)data, TSingleton<PVPManager>.Instance.RoomId);
                break;
        }
        return url;
    }

    /// <summary>
    /// Returns form fields for UpdateRecordData only, and null for every other type. When the
    /// record JSON is null or empty, the dictionary comes back empty, so no uid, data or time is
    /// sent.
    /// </summary>
    public static Dictionary<string, string> POST_DICT(HttpMsgMgr.RequestType rtype, object data) {
        if (rtype == HttpMsgMgr.RequestType.UpdateRecordData) {
            Dictionary<string, string> args = new Dictionary<string, string>();
            string strData = PropRecord.getRecordJsonData();
            if (null != strData && strData != string.Empty) {
                args.Add("uid", GameCenterSDK.Instance.UserID.ToString());
                args.Add("data", strData);
                // Local time in a fixed text pattern.
                args.Add("time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            return args;
        }
        return null;
    }
}
