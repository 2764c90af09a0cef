// Stand-in for the payment SDK's Java API (com.aldenia.PaymentSdkV2.PaymentJoy). There is no
// billing service here: every charge answers unpaid ("2") to the handler object (JavaInterface
// unless setHandleName named another). Only a test's own code may set ChargeResult. The about and
// help texts, which the carrier's SDK supplies on the phone, are plain texts of its own.
using UnityEngine;

namespace com.aldenia.PaymentSdkV2
{
    public class PaymentJoy
    {
        public static string ChargeResult = "2";

        private static string handleName = "JavaInterface";

        public static void onCreate(object context) { }

        // The phone is online; the game's servers are the stand-ins on this machine.
        public static bool IsHaveInternet(object context)
        {
            return true;
        }

        public static void pause(object context) { }

        public static void doCharge(int index)
        {
            com.unity3d.player.UnityPlayer.UnitySendMessage(handleName, "handleResult", ChargeResult);
        }

        public static void exitGame(object context)
        {
            Application.Quit();
        }

        public static bool haveMoreGame()
        {
            return false;
        }

        public static void startMoreGame(object context) { }

        public static string gethelpstr()
        {
            return "Swipe up or tap jump to jump, swipe down or tap roll to slide. Collect coins, dodge the obstacles and run as far as you can.";
        }

        public static string getaboutstr()
        {
            return "A runner game. Purchases go through the carrier's payment SDK; this stand-in of it has no billing service, so no charge goes through.";
        }

        public static bool isMusicon()
        {
            return true;
        }

        public static void setHandleName(string name)
        {
            handleName = name;
        }
    }
}
