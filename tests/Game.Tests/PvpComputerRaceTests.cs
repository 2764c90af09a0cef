using System;
using System.Linq;
using Assets.Scripts.Record;
using Startup;
using Xunit;

namespace Game.Tests
{
    // A phone alone in a PvP room: the server stand-in answers the computer-rival mode at sign-in
    // (GAME_PVP_MODE 3, AIInfo), the game asks it for rivals and races them run by its own AI.
    [Collection("game")]
    public class PvpComputerRaceTests
    {
        [Fact]
        public void A_phone_alone_races_computer_rivals_to_the_finish_and_without_input_comes_last()
        {
            Assert.Equal(4, Race(false));
        }

        // The rivals' speed grows with the phone's score (ComputerAI), so the PvP map holds few
        // coins: a run that comes to no harm beats at least one rival.
        [Fact]
        public void A_phone_kept_from_harm_finishes_ahead_of_a_computer_rival()
        {
            Assert.True(Race(true) < 4, Host.Screen());
        }

        // Races the rivals with no input, kept from harm if asked (as a shield keeps the runner),
        // checks the finish and the pay, and gives the rank the reward panel shows.
        private static int Race(bool keptFromHarm)
        {
            var pvp = TSingleton<PVPManager>.Instance;
            int rank = 0;
            string mode = Environment.GetEnvironmentVariable("GAME_PVP_MODE");
            Environment.SetEnvironmentVariable("GAME_PVP_MODE", "3");
            try
            {
                PvpJobTests.InRoom(coins =>
                {
                    Host.Run("click TopBarPanel(Clone)/rightPartContent/StartGameBtnPanel/BtnStartGame");
                    Assert.True(PvpJobTests.RunUntilOnline(() => GamePlayer.Instance != null && GamePlayer.Instance.Status == GamePlayer.PlayerStatus.Running, 60f), Host.Screen());
                    Assert.Equal(3, pvp.Players.Count);
                    Assert.Equal(coins - PvpJobTests.Fee, PropRecord.getPropCount("Coin"));
                    if (keptFromHarm)
                        GamePlayer.Instance.SetIgnoreHurt(1000f);

                    // the phone's track ends where the rivals' race does (a track block is 4 units)
                    Assert.True(PvpJobTests.RunUntilOnline(() => pvp.isPvPFinish, 300f), Host.Screen());
                    Assert.InRange(GamePlayer.Instance.PVPDistance, pvp.MapDistance * 0.99f, pvp.MapDistance * 1.01f);
                    Assert.True(InGamePanel.Instance.pvpProgressSlide.value > 0.99f, "the race's progress bar stops short of its end");
                    Assert.True(PvpJobTests.RunUntilOnline(() => Host.Shown("PvPRewardPanel"), 30f), Host.Screen());
                    Assert.All(pvp.Players.Keys, uid => Assert.True(pvp.playerDic[uid].Distance > 0, "a computer rival did not run"));
                    // the phone's row is the highlighted one
                    rank = Enumerable.Range(1, 4).Single(r => Host.Find("PvPRewardPanel(Clone)/num" + r + "/container/highLight") != null);
                    Assert.Equal(coins - PvpJobTests.Fee + PvpJobTests.Reward(rank), PropRecord.getPropCount("Coin"));
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_PVP_MODE", mode);
            }
            return rank;
        }
    }
}
