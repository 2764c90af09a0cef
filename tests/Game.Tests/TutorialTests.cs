/*
 * Replays the tutorial from the settings and answers each in-game tip until the main menu returns.
 * The TUTORIAL_NAME PlayerPrefs flag is cleared so the tutorial can start, checked to be 1
 * afterwards, and restored in finally. The loop reads each tip's text to choose the button to
 * press.
 */
using System.Collections.Generic;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The tutorial run, started again from the settings.
    [Collection("game")]
    public class TutorialTests
    {
        [Fact]
        public void The_tutorial_played_by_its_tips_ends_on_the_main_menu_with_the_tutorial_done()
        {
            GameFixture.BackToMainMenu();
            // The tutorial flag as found, restored in finally.
            int done = PlayerPrefs.GetInt(GameController.TUTORIAL_NAME);
            const string tip = "InGamePanel(Clone)/guideUI/guideUIContent/guideNoticeLabel";
            try
            {
                // A flag of 0 makes the tutorial count as not done.
                PlayerPrefs.SetInt(GameController.TUTORIAL_NAME, 0);
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/BtnSetting");
                Host.Run("click SystemSettingsPanel(Clone)/BtnTutorial");
                Host.Run("click GuidePanel(Clone)/startGuideContent/BtnStartGuide");

                // Each tip pauses the run until the player does what it says.
                var tips = new List<string>();
                // The loop stops after ten tips, after a 60 s wait in which neither the menu nor a
                // tip appears, or once the menu shows.
                while (tips.Count < 10 && Engine.RunUntil(() => Host.MainMenuShown() || Host.Text(tip) != null, 60f) && !Host.MainMenuShown())
                {
                    string text = Host.Text(tip);
                    tips.Add(text);
                    // The tip text chooses the button: text containing "slide" presses rollBtn,
                    // "jump" presses jumpBtn, and anything else presses BtnContinue.
                    Host.Run("click " + (text.Contains("slide") ? "rollBtn" : text.Contains("jump") ? "jumpBtn" : "BtnContinue"));
                }
                // On failure the message lists every tip seen and then the current screen.
                Assert.True(Host.MainMenuShown(), string.Join("\n", tips) + "\n" + Host.Screen());
                // A flag of 1 shows the tutorial was marked done.
                Assert.Equal(1, PlayerPrefs.GetInt(GameController.TUTORIAL_NAME));
            }
            finally
            {
                PlayerPrefs.SetInt(GameController.TUTORIAL_NAME, done);
                GameFixture.BackToMainMenu();
            }
        }
    }
}
