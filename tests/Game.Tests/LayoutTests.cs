using System;
using System.Reflection;
using Startup;
using Xunit;

namespace Game.Tests
{
    // Every layout PanelManager loads for the main menu is registered under its PanelType and shows.
    [Collection("game")]
    public class LayoutTests
    {
        // These show the player, pet, rank or broadcast that another panel selected or the server
        // sent: opened alone they have nothing to show.
        private static readonly string[] ShownForASelection =
        {
            "RankPlayerDetailPanel", "RankRewardPanel", "ChaPetNotifyPanel", "PetLevelupPanel", "PetAndChaGetSharePanel", "BroadcastPanel",
        };

        [Fact]
        public void Every_common_and_main_menu_layout_is_registered_and_shows()
        {
            foreach (string list in new[] { "m_common_layout_list", "m_mainmenu_layout_list" })
            {
                var names = (string[])typeof(PanelManager).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PanelManager.Instance);
                foreach (string name in names)
                {
                    var type = (PanelType)Enum.Parse(typeof(PanelType), name);
                    PanelBase panel = PanelManager.Instance.GetPanel(type);
                    Assert.True(panel != null, name + " is not registered");
                    if (Array.IndexOf(ShownForASelection, name) >= 0)
                        continue;
                    PanelManager.Instance.ShowPanel<PanelBase>(type);
                    Assert.True(panel.gameObject.activeInHierarchy, name + " does not show");
                    PanelManager.Instance.ShowPanel<PanelBase>(type, false);
                }
            }
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel);
            GameFixture.BackToMainMenu();
        }
    }
}
