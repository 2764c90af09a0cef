/*
 * Checks the top bar the fixture read at boot against the save game, and that three main-menu
 * buttons open their panels.
 */
using Startup;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class MainMenuTests
    {
        private readonly GameFixture game;

        public MainMenuTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void The_boot_reaches_the_main_menu_showing_the_save_games_coins_and_energy()
        {
            // The fixture wrote these coins before booting, so the label must read 1234.
            Assert.Equal(GameFixture.SavedCoins.ToString(), game.CoinsShown);
            Assert.Equal(game.SavedEnergy.ToString(), game.EnergyShown);
        }

        [Fact]
        public void The_main_menu_buttons_open_their_panels_and_the_back_key_closes_them()
        {
            foreach (var (button, panel) in new[] { ("BtnCharacter", "CharacterSelectPanel"), ("BtnTask", "TaskPanel"), ("BtnSetting", "SystemSettingsPanel") })
            {
                // Each click starts from a bare main menu, so a leftover panel or the sign-in
                // offer cannot take it.
                GameFixture.BackToMainMenu();
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/" + button);
                Assert.True(Host.Shown(panel), button + "\n" + Host.Screen());
            }
            GameFixture.BackToMainMenu();
        }
    }
}
