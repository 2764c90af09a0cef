/*
 * Plays the endless mode end to end. StartEndless walks from the main menu through the prop store
 * into a running game. RunWithSaveGameKept wraps each test body: it unlocks the endless mode
 * first, then quits any run still going and restores the save game, the flags and the chosen
 * main-menu mode afterwards. The tests check that a bought start sprint is used up and makes the
 * runner fly, that an invincible runner reaches the boss stage and is chased, and that dying and
 * giving up credits a share of the collected coins' worth.
 */
using Assets.Scripts.Config;
using Assets.Scripts.Item;
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The endless mode, from the main menu through the prop store: the props bought before a run,
    // the special stages, and the runner's death and the result.
    [Collection("game")]
    public class RunStageTests
    {
        private const int StartSprint = 2001; // sold for 500 coins, used at the start for 3 s (Config/shop.txt, Item.txt)
        private const int Silver = 1005; // item_type 2, worth 50 (Config/Item.txt)

        // Opens the endless mode's prop store, lets buy run on it, then starts the run.
        internal static void StartEndless(System.Action buy)
        {
            // Selects the GardenMode tile, so the start button below opens the prop store rather
            // than the level panel that RunTests reaches.
            Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/GardenMode");
            Host.Run("click TopBarPanel(Clone)/rightPartContent/StartGameBtnPanel/BtnStartGame");
            Assert.True(Host.Shown("PropsStorePanel"), Host.Screen());
            // buy runs while the store is shown and before the start click, so its purchases exist
            // before the run begins; an empty action starts the run with no props.
            buy();
            Host.Run("click PropPanel(Clone)/startBtn");
            // Waits up to 30 s of engine time for a player in Running status; on timeout the
            // assert message is the current screen.
            Assert.True(Engine.RunUntil(() => GamePlayer.Instance != null && GamePlayer.Instance.Status == GamePlayer.PlayerStatus.Running, 30f), Host.Screen());
        }

        /// <summary>
        /// Runs the test body with level 3 marked passed, and restores everything it saved even
        /// when the body throws. That covers the pass flag, both first-time flags, coins, energy,
        /// diamonds, pet, the start sprint count and the chosen main-menu mode.
        /// </summary>
        internal static void RunWithSaveGameKept(System.Action run)
        {
            GameFixture.BackToMainMenu();
            Level third = LevelManager.Instance.LevelDic[3];
            bool passed = third.Pass, first = PropRecord.GetEndlessFirst(), fightFirst = PropRecord.GetFightFirst();
            // Name of the mode tile in front at the start, compared again at the end.
            string chosen = MainMenuPanel.Instance.getCurBigScrollItem().name;
            int coins = PropRecord.getPropCount("Coin"), energy = PropRecord.getPropCount("Energy");
            int diamonds = PropRecord.getPropCount("Diamond"), sprints = PropRecord.GetItemCount(StartSprint), pet = PropRecord.getPropCount("Pet");
            try
            {
                // The endless mode opens once level 3 is passed.
                third.Pass = true;
                run();
            }
            finally
            {
                // Quits a run still in progress through pause and quit; the main-menu check skips
                // this when the body already ended on the menu, as the death test does.
                if (GamePlayer.Instance != null && !Host.MainMenuShown())
                {
                    Host.Run("click InGamePanel(Clone)/inGameUI/ingameContent/pauseBtn");
                    Host.Run("click InGameNoticePanel(Clone)/pauseUIContent/BtnQuit");
                    // If the quit buttons do not bring the menu back within 10 s, two Escape
                    // presses are tried with a longer 30 s wait.
                    if (!Engine.RunUntil(Host.MainMenuShown, 10f))
                    {
                        Host.Run("key Escape");
                        Host.Run("key Escape");
                        Engine.RunUntil(Host.MainMenuShown, 30f);
                    }
                }
                // The sprint count is corrected by adding the negated difference: two bought and
                // one used gives extra = 1 and an add of -1, while one bought and used gives 0 and
                // no call.
                int extra = PropRecord.GetItemCount(StartSprint) - sprints;
                if (extra != 0)
                    PropRecord.AddItemCount(StartSprint, -extra);
                third.Pass = passed;
                PropRecord.SetEndlessFirst(first);
                PropRecord.SetFightFirst(fightFirst);
                PropRecord.setPropCount("Coin", coins);
                PropRecord.setPropCount("Energy", energy);
                PropRecord.setPropCount("Diamond", diamonds);
                PropRecord.setPropCount("Pet", pet);
                GameFixture.BackToMainMenu();
                // The main menu comes back on the endless mode; the mode chosen before is chosen again
                // (a tap on the chosen mode would start it).
                if (MainMenuPanel.Instance.getCurBigScrollItem().name != chosen)
                    Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/" + chosen);
                // Fails the test when the earlier mode could not be chosen again, rather than
                // leaving the next test on the endless mode.
                Assert.Equal(chosen, MainMenuPanel.Instance.getCurBigScrollItem().name);
            }
        }

        [Fact]
        public void A_start_sprint_bought_before_an_endless_run_is_spent_and_sprints_the_runner_off()
        {
            // 800 coins cover one 500-coin start sprint; before is read after that, inside the
            // kept save game.
            RunWithSaveGameKept(() =>
            {
                PropRecord.setPropCount("Coin", 800);
                int before = PropRecord.GetItemCount(StartSprint);
                StartEndless(() =>
                {
                    Host.Run("click PropPanel(Clone)/GridParent/" + StartSprint);
                    Host.Run("click PropPanel(Clone)/BtnBuy");
                    // The purchase raises the recorded count at once, before the run starts.
                    Assert.Equal(before + 1, PropRecord.GetItemCount(StartSprint));
                    Host.Run("click NotifyPanel(Clone)/mCanfirmBtn");
                });

                GamePlayer player = GamePlayer.Instance;
                // IsFly is read as soon as the runner reaches Running, well inside the 3 s the
                // sprint lasts.
                Assert.True(player.IsFly, "the runner did not sprint off");
                Assert.True(PropsStoreManager.Instance.UsedPropIDList.ContainsKey(StartSprint));
                // The count back at before shows the start of the run used the bought sprint,
                // which UsedPropIDList also lists.
                Assert.Equal(before, PropRecord.GetItemCount(StartSprint));
            });
        }

        [Fact]
        public void Far_enough_into_an_endless_run_the_runner_passes_the_boss_gate_and_the_boss_gives_chase()
        {
            RunWithSaveGameKept(() =>
            {
                StartEndless(() => { });
                GamePlayer player = GamePlayer.Instance;
                EnvironmentManager environment = TSingleton<EnvironmentManager>.Instance;
                Assert.Equal(EnvironmentDefine.EnvironmentStyle.Normal, environment.CurrentEnvironmentStyle);
                Assert.Null(Boss.Instance);

                // Kept from the obstacles, the runner is asked to the boss stage at 700 m and enters
                // it through the gate the game lays on the door block after.
                player.SetInvincible(200f, -1f);
                // NextEnvironmentStyle turns to Boss first, and the assert after it checks that
                // the current style is still Normal at that moment.
                Assert.True(Engine.RunUntil(() => environment.NextEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss, 90f), "no boss stage was asked for");
                Assert.Equal(EnvironmentDefine.EnvironmentStyle.Normal, environment.CurrentEnvironmentStyle);
                Assert.True(Engine.RunUntil(() => environment.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss, 30f), "the runner did not pass the boss gate");
                // The boss must exist and be active once the stage starts, then switch to Chase
                // within 10 s while the runner keeps running.
                Assert.True(Boss.Instance != null && Boss.Instance.gameObject.activeInHierarchy, "no boss came");
                Assert.True(Engine.RunUntil(() => Boss.Instance != null && Boss.Instance.CurrentStatus == Boss.BossStatus.Chase, 10f), "the boss did not give chase");
                Assert.Equal(GamePlayer.PlayerStatus.Running, player.Status);
            });
            // Checked after the wrapper has quit the run: no boss instance is left behind.
            Assert.Null(Boss.Instance);
        }

        [Fact]
        public void An_endless_run_that_ends_in_death_credits_its_coins_and_returns_to_the_main_menu()
        {
            RunWithSaveGameKept(() =>
            {
                // No pet adds its bonus to the coins.
                PropRecord.setPropCount("Pet", 0);
                StartEndless(() => { });
                GamePlayer player = GamePlayer.Instance;
                // Currency storage of the current run, counting what the runner picks up.
                var storage = GameController.Instance.GetItemStorage(ItemDefine.ItemGeneralType.Currency);
                for (int i = 0; i < 3; i++)
                {
                    // The three silver coins go 6, 8 and 10 units ahead of the runner and 1 unit
                    // up, each on the track block under its own spot.
                    Vector3 at = player.transform.position + new Vector3(6f + 2f * i, 1f, 0f);
                    player.GetTrackBlockWithPosition(at).AddGeneralItem(Silver, at);
                }
                Assert.True(Engine.RunUntil(() => storage.GetNum(Silver) == 3, 5f), "the silver coins were not collected");

                // The runner dies at the first obstacle and is offered a revive; giving up settles the run.
                Assert.True(Engine.RunUntil(() => Host.Find("InGameNoticePanel(Clone)/reliveUIContent/BtnGiveUp") != null, 60f), Host.Screen());
                // Coins and the collection's worth are read while the revive offer is still open,
                // before giving up settles the run.
                int coins = PropRecord.getPropCount("Coin"), worth = 0;
                foreach (var item in GameController.Instance.GetColletionList())
                {
                    int type = ConfigManager.GetItemConfig(item.id).item_type;
                    // Worth by item type: type 0 counts 1 each, type 1 counts 5, type 2 counts 50,
                    // any other type 0; the three silvers alone give 150.
                    worth += type == 0 ? item.num : type == 1 ? item.num * 5 : type == 2 ? item.num * 50 : 0;
                }
                Host.Run("click InGameNoticePanel(Clone)/reliveUIContent/BtnGiveUp");
                Assert.True(Engine.RunUntil(() => Host.Find("InGameNoticePanel(Clone)/resultUIContent/BtnBack") != null, 10f), Host.Screen());
                // The credit is 5% of the worth cut to an int: a worth of 150 gives 7.5, which
                // becomes 7 coins.
                Assert.Equal(coins + (int)(worth * 0.05), PropRecord.getPropCount("Coin"));

                Host.Run("click InGameNoticePanel(Clone)/resultUIContent/BtnBack");
                // The body ends on the main menu, so the wrapper's quit steps are skipped.
                Assert.True(Engine.RunUntil(Host.MainMenuShown, 30f), Host.Screen());
            });
        }
    }
}
