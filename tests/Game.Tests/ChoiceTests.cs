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

        [Fact]
        public void The_bird_chosen_in_the_pet_panel_revives_the_runner_in_the_next_endless_run()
        {
            const int bird = 2; // revives the runner; chosen in the panel at its top level, 5 (Config/Pet.txt)
            int level = PropRecord.getPetLevel(bird);
            RunStageTests.RunWithSaveGameKept(() =>
            {
                try
                {
                    PropRecord.addPetLevel(bird, 5 - level);
                    Host.Run("click TopBarPanel(Clone)/rightPartContent/BtnPet");
                    Host.Run("click PetSelectPanel(Clone)/gridContain/pet1/showButton");
                    Host.Run("click PetSelectPanel(Clone)/BtnBack");
                    Assert.Equal(bird, PropRecord.getPropCount("Pet"));
                    RunStageTests.StartEndless(() => { });

                    // By the time the run ends the bird has revived the runner.
                    Assert.True(Engine.RunUntil(() => Host.Find("InGameNoticePanel(Clone)/reliveUIContent/BtnGiveUp") != null, 150f), Host.Screen());
                    PetController pet = PetManager.Instance.curPet;
                    Assert.True(pet != null && pet.UseTime > 0, "no revive by the bird");
                }
                finally
                {
                    PropRecord.addPetLevel(bird, level - PropRecord.getPetLevel(bird));
                    TSingleton<PetManager>.Instance.GetPetListRequest();
                }
            });
        }
    }
}
