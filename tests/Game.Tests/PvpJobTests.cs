using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using SelriRex;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A PvP race entered from the main menu: the game signs in over HTTP, is matched by the match
    // server with three other phones that asked for the same room, races them in RunScene to the
    // finish, and each of the four is ranked.
    [Collection("game")]
    public class PvpJobTests
    {
        private const int RunScene = 3;

        // Another player's phone, talking to the match server through the game's own socket and
        // request classes, written as that phone writes them (its own user id in the SDK).
        private class Phone
        {
            public readonly ulong Uid;
            public readonly string Token;
            private readonly NetSocket socket;

            public Phone(ulong uid)
            {
                Uid = uid;
                string login;
                using (var http = new HttpClient())
                    login = http.GetStringAsync("http://game-api.example/player/login?uid=" + uid + "&appid=" + GameCenterSDK.Instance.AppId + "&name=rival" + uid + "&role=1002&level=1").Result;
                var front = new NetSocket("match-server.example", 60000, null);
                front.Connect(false);
                var redirect = new ServerRedirResponse();
                redirect.Deserialize(Next(front));
                front.Close();
                socket = new NetSocket(redirect.GetRedirHost(), redirect.GetRedirPort(), null);
                socket.Connect(false);
                Token = LitJson.JsonMapper.ToObject(login)["token"].ToString();
                Send(new LTLoginRequest(uid, Token));
            }

            // The rank the server gives this phone when its game reports the finish (as
            // HttpUrl's rooms/clear).
            public int Finish(float time, int length)
            {
                string reply;
                using (var http = new HttpClient())
                    reply = http.GetStringAsync("http://game-api.example/rooms/clear?time=" + time + "&length=" + length + "&token=" + Token).Result;
                LitJson.JsonData ranks = LitJson.JsonMapper.ToObject(reply)["ranks"];
                return Enumerable.Range(1, ranks.Count).Single(rank => ranks[rank.ToString()]["uid"].ToString() == Uid.ToString());
            }

            public void Send(Request request)
            {
                FieldInfo sdkUser = typeof(GameCenterSDK).GetField("userid", BindingFlags.NonPublic | BindingFlags.Instance);
                object own = sdkUser.GetValue(GameCenterSDK.Instance);
                sdkUser.SetValue(GameCenterSDK.Instance, Uid.ToString());
                try { socket.Send(new Message(request).Serialize()); }
                finally { sdkUser.SetValue(GameCenterSDK.Instance, own); }
            }

            public void Close() { socket.Close(); }

            private static DataStream Next(NetSocket from)
            {
                byte[] message;
                for (int i = 0; (message = from.Receive()) == null && i < 500; i++)
                    Thread.Sleep(10);
                Assert.NotNull(message);
                return new DataStream(message, 0, message.Length, true);
            }
        }

        // The match server answers in real time, which the engine's frames don't wait for: each
        // frame gives it a moment.
        internal static bool RunUntilOnline(System.Func<bool> done, float seconds)
        {
            return Engine.RunUntil(() => { Thread.Sleep(1); return done(); }, seconds);
        }

        // Enters room 1 from the main menu (PvP opens once level 5 is passed) and runs the race,
        // given the coins held before; then leaves the race and puts the save game back.
        internal static void InRoom(System.Action<int> race)
        {
            GameFixture.BackToMainMenu();
            Level fifth = LevelManager.Instance.LevelDic[5];
            bool passed = fifth.Pass, firstFight = PropRecord.GetFightFirst();
            int energy = PropRecord.getPropCount("Energy"), coins = PropRecord.getPropCount("Coin");
            try
            {
                fifth.Pass = true;
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/FightMode");
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/FightMode");
                Host.Run("click PvpRoomPanel(Clone)/scroll/GridParent/1/Cost/Enter");
                Assert.True(Host.Shown("PropsStorePanel"), Host.Screen());
                race(coins);
            }
            finally
            {
                fifth.Pass = passed;
                if (Host.Shown("PvPRewardPanel"))
                {
                    Host.Run("click PvPRewardPanel(Clone)/BtnBack");
                    Assert.True(Engine.RunUntil(Host.MainMenuShown, 30f), Host.Screen());
                }
                else if (GamePlayer.Instance != null)
                {
                    Host.Run("click InGamePanel(Clone)/inGameUI/ingameContent/pauseBtn");
                    Host.Run("click InGameNoticePanel(Clone)/pauseUIContent/BtnQuit");
                    Assert.True(Engine.RunUntil(Host.MainMenuShown, 30f), Host.Screen());
                }
                PropRecord.setPropCount("Energy", energy);
                PropRecord.setPropCount("Coin", coins);
                PropRecord.SetFightFirst(firstFight);
                GameFixture.BackToMainMenu();
            }
        }

        // Room 1 costs 100 coins and pays each rank in coins (Config/room.txt).
        internal const int Fee = 100;

        internal static int Reward(int rank)
        {
            RoomConfig room = ConfigManager.GetRoomConfig(1);
            return room.GetRewardCoinList[rank - 1] + room.GetRewardCountList[rank - 1];
        }

        [Fact]
        public void Four_phones_that_ask_for_the_same_room_race_a_rivals_relayed_run_reaches_the_game_and_each_finisher_gets_a_rank_of_its_own()
        {
            var pvp = TSingleton<PVPManager>.Instance;
            InRoom(coins =>
            {
                var rivals = new List<Phone>();
                try
                {
                    for (ulong uid = 30001; uid <= 30003; uid++)
                    {
                        rivals.Add(new Phone(uid));
                        rivals.Last().Send(new MatchRequest());
                    }

                    Host.Run("click TopBarPanel(Clone)/rightPartContent/StartGameBtnPanel/BtnStartGame");
                    Assert.True(RunUntilOnline(() => pvp.playerDic.Count == 4, 20f), Host.Screen());
                    Assert.True(Host.Shown("PvPPanel"), Host.Screen());
                    Assert.All(rivals, r => Assert.Equal("rival" + r.Uid, pvp.playerDic[r.Uid].NickName));
                    rivals.ForEach(r => r.Send(new P2PReadyRequest()));
                    Assert.True(RunUntilOnline(() => GamePlayer.Instance != null && GamePlayer.Instance.Status == GamePlayer.PlayerStatus.Running, 60f), Host.Screen());
                    Assert.Equal(RunScene, Application.loadedLevel);
                    Assert.Equal(rivals.Select(r => r.Uid), pvp.Players.Keys.OrderBy(uid => uid));
                    Assert.Equal(coins - Fee, PropRecord.getPropCount("Coin"));

                    rivals[0].Send(new P2PActionRequest(0, 100, 120, 8, new List<ActionItem>()));
                    Assert.True(RunUntilOnline(() => pvp.playerDic[rivals[0].Uid].Distance == 120f, 5f), "the rival's run did not reach the game");

                    // The game reaches the finish first and is paid for first place; the rivals'
                    // games report theirs later, each with a slightly lower time.
                    Assert.True(RunUntilOnline(() => Host.Shown("PvPRewardPanel"), 300f), Host.Screen());
                    Assert.Equal(coins - Fee + Reward(1), PropRecord.getPropCount("Coin"));
                    float time = pvp.playerDic[GameCenterSDK.Instance.UserID].FinshTime;
                    var ranks = new List<int> { 1 };
                    for (int i = 0; i < rivals.Count; i++)
                        ranks.Add(rivals[i].Finish(time - 0.1f * (i + 1), pvp.MapDistance));
                    Assert.Equal(new[] { 1, 2, 3, 4 }, ranks.OrderBy(rank => rank));
                }
                finally
                {
                    rivals.ForEach(r => r.Close());
                }
            });
        }
    }
}
