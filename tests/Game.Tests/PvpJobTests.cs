using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Assets.Scripts.Record;
using SelriRex;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A PvP race entered from the main menu: the game signs in over HTTP, is matched by the match
    // server with three other phones that asked for the same room, and races them in RunScene.
    [Collection("game")]
    public class PvpJobTests
    {
        private const int RunScene = 3;

        // Another player's phone, talking to the match server through the game's own socket and
        // request classes, written as that phone writes them (its own user id in the SDK).
        private class Phone
        {
            public readonly ulong Uid;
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
                Send(new LTLoginRequest(uid, LitJson.JsonMapper.ToObject(login)["token"].ToString()));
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
        private static bool RunUntilOnline(System.Func<bool> done, float seconds)
        {
            return Engine.RunUntil(() => { Thread.Sleep(1); return done(); }, seconds);
        }

        [Fact]
        public void Four_phones_that_ask_for_the_same_room_race_and_a_rivals_relayed_run_reaches_the_game()
        {
            GameFixture.BackToMainMenu();
            var pvp = TSingleton<PVPManager>.Instance;
            Level fifth = LevelManager.Instance.LevelDic[5];
            bool passed = fifth.Pass, firstFight = PropRecord.GetFightFirst();
            int energy = PropRecord.getPropCount("Energy"), coins = PropRecord.getPropCount("Coin");
            var rivals = new List<Phone>();
            try
            {
                // PvP opens once level 5 is passed; room 1 costs 100 coins (Config/room.txt).
                fifth.Pass = true;
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/FightMode");
                Host.Run("click MainMenuPanel(Clone)/mainUIContent/scroll/scrollGrid/FightMode");
                Host.Run("click PvpRoomPanel(Clone)/scroll/GridParent/1/Cost/Enter");
                Assert.True(Host.Shown("PropsStorePanel"), Host.Screen());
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
                Assert.Equal(coins - 100, PropRecord.getPropCount("Coin"));

                rivals[0].Send(new P2PActionRequest(0, 100, 120, 8, new List<ActionItem>()));
                Assert.True(RunUntilOnline(() => pvp.playerDic[rivals[0].Uid].Distance == 120f, 5f), "the rival's run did not reach the game");
            }
            finally
            {
                rivals.ForEach(r => r.Close());
                fifth.Pass = passed;
                if (GamePlayer.Instance != null)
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
    }
}
