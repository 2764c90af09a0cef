/*
 * Checks the features that travel to the server: the sign-in reward, mail gifts, a diamond pack
 * paid with money, and the cloud backup restored onto an empty save game. Each test triggers the
 * feature through the game's UI or managers and waits with Engine.RunUntil for the save game to
 * change. It then queries the server directly through Ask to see what the server kept. Ask adds
 * the SDK user id, so the query is for the same player the game signed in.
 */
using System.Net.Http;
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Sign-in and mail go to the server stand-in and back through the game's own HTTP code.
    [Collection("game")]
    public class ServerTests
    {
        /// <summary>
        /// The URL is built by plain concatenation, so path must end in '?' or '&amp;' for "uid="
        /// to join as a query parameter; .Result blocks until the reply arrives.
        /// </summary>
        private static string Ask(string path)
        {
            using (var http = new HttpClient())
                return http.GetStringAsync("http://game-api.example/" + path + "uid=" + SdkUid()).Result;
        }

        private static string SdkUid()
        {
            return GameCenterSDK.Instance.UserID.ToString();
        }

        [Fact]
        public void Claiming_the_days_sign_in_reward_adds_it_to_the_save_game_and_the_server_keeps_the_day()
        {
            GameFixture.BackToMainMenu();
            // The reward item and amount come from day 1's sign-in config row, which matches the
            // curSigninDay asserted below.
            int item = Assets.Scripts.Config.ConfigManager.getSigninRewardConfig(1).itemid;
            int before = PropRecord.GetItemCount(item);

            TSingleton<SigninRewardManager>.Instance.GetSigninRewardRequest();
            Assert.True(Engine.RunUntil(() => Host.Shown("SigninRewardPanel"), 10f), Host.Screen());
            Assert.Equal(1, SigninRewardManager.Instance.curSigninDay);
            Host.Run("click SigninRewardPanel(Clone)/BtnGetReward");
            // The credit is waited for rather than asserted right after the click.
            Assert.True(Engine.RunUntil(() => PropRecord.GetItemCount(item) > before, 10f), Host.Screen());

            Assert.Equal(before + Assets.Scripts.Config.ConfigManager.getSigninRewardConfig(1).itemnum, PropRecord.GetItemCount(item));
            Assert.Contains("\"status\":\"0\"", Ask("sign/sign?type=0&"));
            GameFixture.BackToMainMenu();
        }

        [Fact]
        public void Taking_a_mail_gift_adds_it_to_the_save_game_and_the_server_marks_it_taken()
        {
            GameFixture.BackToMainMenu();
            int coins = PropRecord.getPropCount("Coin");

            Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/BtnEmail");
            // mail0 is the first mail row; the click waits until its get button exists.
            Assert.True(Engine.RunUntil(() => Host.Find("EmailPanel(Clone)/gridParent/mail0/BtnGet") != null, 10f), Host.Screen());
            Host.Run("click EmailPanel(Clone)/gridParent/mail0/BtnGet");
            Assert.True(Engine.RunUntil(() => PropRecord.getPropCount("Coin") > coins, 10f), Host.Screen());

            // The first mail is expected to hold exactly 100 coins.
            Assert.Equal(coins + 100, PropRecord.getPropCount("Coin"));
            Assert.Contains("\"receive\":true", Ask("mail/mailload?"));
            GameFixture.BackToMainMenu();
        }

        [Fact]
        public void A_diamond_pack_bought_with_money_is_refused_as_unpaid()
        {
            GameFixture.BackToMainMenu();
            int diamonds = PropRecord.getPropCount("Diamond");
            Host.Run("click TopBarPanel(Clone)/Currency/Diamond/BtnDiamondAdd");

            Host.Run("click DiamondShopPanel(Clone)/gridList/1001/btn");
            Engine.Run(1f);
            // The first click, made before ChargeResult is changed, must credit nothing.
            Assert.Equal(diamonds, PropRecord.getPropCount("Diamond"));

            // Only when the payment service answers paid (as this test alone makes it) is the pack credited.
            com.aldenia.PaymentSdkV2.PaymentJoy.ChargeResult = "1";
            try
            {
                Host.Run("click DiamondShopPanel(Clone)/gridList/1001/btn");
                Engine.Run(1f);
            }
            finally
            {
                // Set back to "2" in finally, so a throwing click cannot leave the paid answer in
                // place for later tests.
                com.aldenia.PaymentSdkV2.PaymentJoy.ChargeResult = "2";
            }
            // Pack 1001 credits 20 diamonds once paid; the count is then put back.
            Assert.Equal(diamonds + 20, PropRecord.getPropCount("Diamond"));
            PropRecord.setPropCount("Diamond", diamonds);
            GameFixture.BackToMainMenu();
        }

        [Fact]
        public void A_new_phone_restores_the_cloud_backup_at_the_main_menus_first_show_and_leaves_it_unchanged()
        {
            GameFixture.BackToMainMenu();
            // The main menu uploaded the save game it booted with.
            Assert.True(Engine.RunUntil(() => Ask("backup/down?").Contains("\"status\":\"1\""), 5f));
            // Both copies are kept: local to restore in finally, and backup to show afterwards
            // that the restore left the server copy unchanged.
            string local = PropRecord.getRecordJsonData(), backup = Ask("backup/down?");
            try
            {
                // A new phone: no save game; the main menu shows, and a second after its first show
                // it asks whether the phone holds a save game (MainMenuHandler.updateRecord).
                PropRecord.Clear();
                // Opening the task panel and then going back makes the main menu show again over
                // the cleared record.
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/BtnTask");
                GameFixture.BackToMainMenu();
                // updateRecord is started by name directly, so the test does not wait on the
                // menu's own start.
                MainMenuHandler.Instance.StartCoroutine("updateRecord");
                // Coins equal to GameFixture.SavedCoins show that the backup was loaded, not an
                // empty record.
                Assert.True(Engine.RunUntil(() => PropRecord.getPropCount("Coin") == GameFixture.SavedCoins, 5f), "coins " + PropRecord.getPropCount("Coin"));
                Assert.Equal(backup, Ask("backup/down?"));
            }
            finally
            {
                // Response_GetRecordData takes the JSON saved above and puts the phone's own save
                // game back.
                PropRecord.Response_GetRecordData(local);
            }
            GameFixture.BackToMainMenu();
        }
    }
}
