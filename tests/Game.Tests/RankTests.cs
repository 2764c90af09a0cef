using System.Net.Http;
using Assets.Scripts.Ranking;
using Assets.Scripts.Record;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The leaderboards and the rank reward, through the game's HTTP code and the server stand-in.
    [Collection("game")]
    public class RankTests
    {
        private const string Grid = "RankListPanel(Clone)/grid/";

        // Uploads an endless score as the run's result does, and waits till the server's board holds it.
        private static void UploadEndlessScore(int score)
        {
            TSingleton<RankNetwork>.Instance.UpdateRankScoreRequest(score);
            using (var http = new HttpClient())
                Assert.True(Engine.RunUntil(() => http.GetStringAsync("http://game-api.example/ranks/view?uid=" + GameCenterSDK.Instance.UserID).Result.Contains("\"score\":" + score), 10f));
        }

        [Fact]
        public void The_endless_board_shows_the_players_row_with_name_and_score_and_the_PvP_tab_shows_none_of_it()
        {
            GameFixture.BackToMainMenu();
            string name = PropRecord.GetString("NickName", string.Empty);
            int pet = PropRecord.getPropCount("Pet");
            PropRecord.SetString("NickName", "Runner");
            PropRecord.setPropCount("Pet", 2); // the bird
            try
            {
                UploadEndlessScore(9004321); // above what the runs of the other tests score
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/leftBtns/BtnRank");
                // The player is first on the endless board: the row of rank 1.
                Assert.True(Engine.RunUntil(() => (Host.Text(Grid + "1/ScoreGardenOBJ/Score") ?? "").EndsWith("9004321"), 10f), Host.Screen());
                Assert.EndsWith("Runner", Host.Text(Grid + "1/mNickName"));

                Host.Run("click RankListPanel(Clone)/fightModeToggle");
                Engine.Run(2f);
                Assert.True(Host.Find(Grid + "1") == null, Host.Screen());
                // The player's own row, off the board, shows the chosen pet's level.
                Assert.Equal("lv." + PropRecord.getPetLevel(2), Host.Text(Grid + "/Pet/PetLevelBg/mPetLevel"));
                Host.Run("click RankListPanel(Clone)/gardenModeToggle");
            }
            finally
            {
                PropRecord.SetString("NickName", name);
                PropRecord.setPropCount("Pet", pet);
            }
            GameFixture.BackToMainMenu();
        }

        [Fact]
        public void A_closed_boards_rank_reward_shows_at_the_login_check_and_taking_it_adds_its_coins()
        {
            GameFixture.BackToMainMenu();
            int coins = PropRecord.getPropCount("Coin");
            UploadEndlessScore(9005000);
            GameServer.Program.Api.CloseBoards();

            // Closing the day's sign-in panel runs the login check.
            SigninRewardPanel.Instance.Close();
            Assert.True(Engine.RunUntil(() => Host.Find("RankRewardPanel(Clone)/Window/BtnOk") != null, 10f), Host.Screen());
            Host.Run("click RankRewardPanel(Clone)/Window/BtnOk");

            // The player alone is on the board: rank 1 gets 1000 silver.
            Assert.Equal(coins + 1000, PropRecord.getPropCount("Coin"));
            Assert.Equal((coins + 1000).ToString(), Host.Text("TopBarPanel(Clone)/Currency/Coin/coinValue"));
            PropRecord.setPropCount("Coin", coins);
            GameFixture.BackToMainMenu();
        }
    }
}
