/*
 * Starts level 1 from the main menu and checks the run itself. The runner must advance with track
 * laid ahead of it and pick up a coin placed in its way, and every layout named in PanelManager's
 * in-game list must be registered and able to show. StartLevelOne and QuitToMainMenu are shared
 * helpers, and each test quits in a finally block, so a failed assert still returns to the menu.
 */
using System;
using System.Linq;
using System.Reflection;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A level run, started from the main menu through the IngameHandler.
    [Collection("game")]
    public class RunTests
    {
        private const int Coin = 1001; // Config/Item.txt

        internal static void StartLevelOne()
        {
            GameFixture.BackToMainMenu();
            Host.Run("click TopBarPanel(Clone)/rightPartContent/StartGameBtnPanel/BtnStartGame");
            // LevelGrid0 is level 1, which needs no star to open.
            Host.Run("click LevelGrid0");
            Host.Run("click LevelPanel(Clone)/mLevelTarget/BtnStartGame");
            Assert.True(Engine.RunUntil(() => GamePlayer.Instance != null && GamePlayer.Instance.Status == GamePlayer.PlayerStatus.Running, 30f), Host.Screen());
        }

        internal static void QuitToMainMenu()
        {
            Host.Run("click InGamePanel(Clone)/inGameUI/ingameContent/pauseBtn");
            Host.Run("click InGameNoticePanel(Clone)/pauseUIContent/BtnQuit");
            Assert.True(Engine.RunUntil(Host.MainMenuShown, 30f), Host.Screen());
            GameFixture.BackToMainMenu();
        }

        [Fact]
        public void The_runner_moves_along_track_built_ahead_and_collects_a_coin_on_it()
        {
            StartLevelOne();
            try
            {
                GamePlayer player = GamePlayer.Instance;
                float start = player.transform.position.x;
                Engine.Run(1f);
                // After 1 s of engine time the runner must be more than 1 unit further along x.
                Assert.True(player.transform.position.x > start + 1f, "the runner stands still at " + start);
                // At least one active track block must lie more than 20 units ahead of the runner.
                Assert.Contains(player.ActiveTrackBlock, block => block.transform.position.x > player.transform.position.x + 20f);

                var coins = GameController.Instance.GetItemStorage(ItemDefine.ItemGeneralType.Currency);
                int before = coins.GetNum(Coin);
                Vector3 at = player.transform.position + new Vector3(8f, 1f, 0f);
                // The coin goes 8 units ahead and 1 up, on the track block under that point, close
                // enough to be reached within the 3 s wait.
                player.GetTrackBlockWithPosition(at).AddGeneralItem(Coin, at);
                Assert.True(Engine.RunUntil(() => coins.GetNum(Coin) > before, 3f), "the coin was not collected");
            }
            finally
            {
                QuitToMainMenu();
            }
        }

        [Fact]
        public void Every_in_game_layout_is_registered_and_shows()
        {
            StartLevelOne();
            try
            {
                // m_ingame_layout_list is a private instance field read by reflection; each of its
                // strings must name a PanelType member, or Enum.Parse throws.
                var names = (string[])typeof(PanelManager).GetField("m_ingame_layout_list", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PanelManager.Instance);
                foreach (string name in names)
                {
                    PanelBase panel = PanelManager.Instance.GetPanel((PanelType)Enum.Parse(typeof(PanelType), name));
                    Assert.True(panel != null, name + " is not registered");
                    // The panel's own active state is kept so that a panel hidden before the check
                    // is hidden again after it.
                    bool shown = panel.gameObject.activeSelf;
                    panel.ShowPanel(true);
                    Assert.True(panel.gameObject.activeInHierarchy, name + " does not show");
                    if (!shown)
                        panel.ShowPanel(false);
                }
            }
            finally
            {
                QuitToMainMenu();
            }
        }
    }
}
