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
            Assert.Equal(GameFixture.SavedCoins.ToString(), game.CoinsShown);
            Assert.Equal(game.SavedEnergy.ToString(), game.EnergyShown);
        }

        [Theory]
        [InlineData("BtnCharacter", "CharacterSelectPanel")]
        [InlineData("BtnTask", "TaskPanel")]
        [InlineData("BtnSetting", "SystemSettingsPanel")]
        public void A_main_menu_button_opens_its_panel_and_the_back_key_closes_it(string button, string panel)
        {
            GameFixture.BackToMainMenu();
            Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/" + button);
            Assert.True(Host.Shown(panel), Host.Screen());
            GameFixture.BackToMainMenu();
        }
    }
}
