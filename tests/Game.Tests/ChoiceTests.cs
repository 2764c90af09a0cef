using Assets.Scripts.Config;
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The role and the pet chosen over the main menu: the choice is kept in the save game and goes
    // with the runner.
    [Collection("game")]
    public class ChoiceTests
    {
        [Fact]
        public void The_main_menus_role_buttons_choose_the_next_and_the_previous_role()
        {
            GameFixture.BackToMainMenu();
            // The role picker the buttons turn is started with the main menu.
            Assert.True(Host.Shown("ClipUI"), Host.Screen());
            int avatar = PropRecord.getPropCount("Avatar"), roles = ConfigManager.GetCharacterConfig().Count;
            try
            {
                Host.Run("click TopBarPanel(Clone)/rightPartContent/BtnRoleRight");
                Engine.Run(1f);
                Assert.Equal(1000 + (avatar - 1000) % roles + 1, PropRecord.getPropCount("Avatar"));
                Host.Run("click TopBarPanel(Clone)/rightPartContent/BtnRoleLeft");
                Engine.Run(1f);
                Assert.Equal(avatar, PropRecord.getPropCount("Avatar"));
            }
            finally
            {
                PropRecord.setPropCount("Avatar", avatar);
                GameFixture.BackToMainMenu();
            }
        }

    }
}
