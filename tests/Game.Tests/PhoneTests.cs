/*
 * Drives the game through Host commands and checks the scene: pausing with the Home key, the
 * payment SDK's about and help texts, and the puzzle card and die log at an endless run's end. The
 * last two share EndlessRunToItsResult inside RunStageTests.RunWithSaveGameKept. The environment
 * variable and Engine.Log are set only around the steps they concern and reset in finally blocks.
 */
using System;
using System.IO;
using com.aldenia.PaymentSdkV2;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The phone's side of the game: its Home key, the payment SDK's about and help texts, and the
    // game-center platform's puzzle card and die log around a run's result.
    [Collection("game")]
    public class PhoneTests
    {
        [Fact]
        public void The_home_key_during_a_run_shows_the_pause_panel_and_the_player_resumes_from_it()
        {
            RunTests.StartLevelOne();
            try
            {
                Host.Run("home");
                Assert.True(Host.Find("InGameNoticePanel(Clone)/pauseUIContent/BtnResume") != null, Host.Screen());
                // The runner's x is sampled and a second waited; an unchanged x shows the run is
                // frozen, not just covered by the pause panel.
                float x = GamePlayer.Instance.transform.position.x;
                Host.Run("wait 1");
                Assert.Equal(x, GamePlayer.Instance.transform.position.x);

                Host.Run("click InGameNoticePanel(Clone)/pauseUIContent/BtnResume");
                // Resuming must move the runner more than one unit within ten seconds of engine
                // time.
                Assert.True(Engine.RunUntil(() => GamePlayer.Instance.transform.position.x > x + 1f, 10f), "the run did not go on\n" + Host.Screen());
            }
            finally
            {
                // Quitting in finally keeps a failed assert from leaving the run over the menu for
                // the next test.
                RunTests.QuitToMainMenu();
            }
        }

        [Fact]
        public void About_and_help_show_the_payment_sdks_texts()
        {
            GameFixture.BackToMainMenu();
            Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/BtnSetting");
            Host.Run("click SystemSettingsPanel(Clone)/BtnAbout");
            // Checking for a non-empty text first keeps the match below from passing when both
            // sides are empty.
            Assert.NotEmpty(PaymentJoy.getaboutstr());
            Assert.Equal(PaymentJoy.getaboutstr(), Host.Text("AboutPanel(Clone)/message"));
            Host.Run("click AboutPanel(Clone)/BtnClose");
            Host.Run("click SystemSettingsPanel(Clone)/BtnHelp");
            Assert.NotEmpty(PaymentJoy.gethelpstr());
            Assert.Equal(PaymentJoy.gethelpstr(), Host.Text("HelpPanel(Clone)/message"));
            Host.Run("click HelpPanel(Clone)/BtnClose");
            GameFixture.BackToMainMenu();
        }

        // An endless run's runner dies at the first obstacle; giving up the relive settles the run and
        // the result shows.
        private static void EndlessRunToItsResult()
        {
            RunStageTests.StartEndless(() => { });
            // Waits up to 60 s for the relive panel's give-up button to appear.
            Assert.True(Engine.RunUntil(() => Host.Find("InGameNoticePanel(Clone)/reliveUIContent/BtnGiveUp") != null, 60f), Host.Screen());
            Host.Run("click InGameNoticePanel(Clone)/reliveUIContent/BtnGiveUp");
            Assert.True(Engine.RunUntil(() => Host.Find("InGameNoticePanel(Clone)/resultUIContent/BtnBack") != null, 10f), Host.Screen());
        }

        [Fact]
        public void With_the_platform_granting_the_puzzle_card_a_runs_result_shows_it()
        {
            RunStageTests.RunWithSaveGameKept(() =>
            {
                // Set only for this run and its result, and cleared in finally, so other tests'
                // runs go without the card.
                Environment.SetEnvironmentVariable("GAME_PUZZLE_CARD", "1");
                try
                {
                    EndlessRunToItsResult();
                    // A tenth of a second of engine time lets the card come up after the result
                    // does.
                    Host.Run("wait 0.1");
                    Assert.True(Host.Find("InGameNoticePanel(Clone)/cardUIContent") != null, Host.Screen());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("GAME_PUZZLE_CARD", null);
                }
                // Leaving the result comes after the variable is cleared.
                Host.Run("click InGameNoticePanel(Clone)/resultUIContent/BtnBack");
            });
        }

        [Fact]
        public void Leaving_an_endless_runs_result_sends_the_die_log_to_the_platform()
        {
            RunStageTests.RunWithSaveGameKept(() =>
            {
                EndlessRunToItsResult();
                StringWriter log = new StringWriter();
                // The log is captured only around the back click, so the match below sees only
                // what leaving the result writes; it is reset to null in finally.
                Engine.Log = log;
                try
                {
                    Host.Run("click InGameNoticePanel(Clone)/resultUIContent/BtnBack");
                }
                finally
                {
                    Engine.Log = null;
                }
                // The game-center SDK logs what it is sent: the die log of the endless road ("-1").
                Assert.Matches("SdkAPI: recharge log \\{\"logid\":\"1\",.*\"deadRoadName\":\"-1\"", log.ToString());
            });
        }
    }
}
