/*
 * Plays level 1 by answering its tutorial tips, checks that the stars are saved and shown on the
 * result, then starts the next run from the level select and expects level 2. Level 1's stars, its
 * pass, star and score fields, and the coins, energy and award prop count are read first and
 * restored in finally, so later tests in the shared collection see the same save game.
 */
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A level played by its tutorial tips, as a new player plays it.
    [Collection("game")]
    public class LevelPassTests
    {
        private const int AwardedProp = 2002; // Config/Level.txt: level 1's first pass award

        [Fact]
        public void Level_one_played_by_its_tips_is_passed_with_stars_and_opens_level_two()
        {
            GameFixture.BackToMainMenu();
            Level first = LevelManager.Instance.LevelDic[1];
            bool passed = first.Pass;
            int stars = first.StarLevel, score = first.Score, savedStars = PropRecord.getLevelStar(1);
            int coins = PropRecord.getPropCount("Coin"), energy = PropRecord.getPropCount("Energy"), props = PropRecord.GetItemCount(AwardedProp);
            const string tip = "InGamePanel(Clone)/guideUI/guideUIContent/guideNoticeLabel";
            const string result = "InGameNoticePanel(Clone)/resultUIContent";
            try
            {
                // Level 1 is marked unpassed with no stars, so it plays as a new player's first
                // pass and any stars found afterwards come from this run.
                PropRecord.setLevelStar(1, 0);
                first.Pass = false;
                first.StarLevel = 0;
                RunTests.StartLevelOne();

                // Each tip pauses the run until the player does what it says.
                for (int tips = 0; tips < 10 && Engine.RunUntil(() => Host.Text(tip) != null || Host.Find(result) != null, 120f) && Host.Find(result) == null; tips++)
                {
                    // The tip picks the button: "jump" clicks jumpBtn, "slide" clicks rollBtn,
                    // anything else clicks BtnContinue; "Slide under it!" lowercases to contain
                    // "slide" and clicks rollBtn. The loop answers at most 10 tips and ends early
                    // on the result panel or after a 120 s wait.
                    string text = Host.Text(tip).ToLowerInvariant();
                    Host.Run("click " + (text.Contains("jump") ? "jumpBtn" : text.Contains("slide") ? "rollBtn" : "BtnContinue"));
                }
                Assert.True(Host.Find(result) != null, Host.Screen());
                Assert.True(PropRecord.getLevelStar(1) > 0, "no stars in the save");
                Assert.Equal(PropRecord.getLevelStar(1).ToString(), Host.Text(result + "/starLabel"));

                Host.Run("click " + result + "/BtnBack");
                Assert.True(Engine.RunUntil(() => Host.Find("LevelPanel(Clone)/mLevelSelect") != null, 30f), Host.Screen());
                Host.Run("click LevelGrid1");
                Host.Run("click LevelPanel(Clone)/mLevelTarget/BtnStartGame");
                Assert.True(Engine.RunUntil(() => GamePlayer.Instance != null && GamePlayer.Instance.Status == GamePlayer.PlayerStatus.Running, 30f), Host.Screen());
                // Level 2 can only be running here once this pass has opened it.
                Assert.Equal(2, LevelManager.Instance.Level);
            }
            finally
            {
                // A run still going, from a timed-out loop or from level 2, is quit first so
                // BackToMainMenu's back keys reach the menu.
                if (GamePlayer.Instance != null && !Host.MainMenuShown())
                    RunTests.QuitToMainMenu();
                GameFixture.BackToMainMenu();
                PropRecord.setLevelStar(1, savedStars);
                first.Pass = passed;
                first.StarLevel = stars;
                first.Score = score;
                PropRecord.setPropCount("Coin", coins);
                PropRecord.setPropCount("Energy", energy);
                // Adds the difference to put the award back: 3 before and 4 after gives -1.
                PropRecord.AddItemCount(AwardedProp, props - PropRecord.GetItemCount(AwardedProp));
            }
        }
    }
}
