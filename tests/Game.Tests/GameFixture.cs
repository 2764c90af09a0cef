using System;
using System.IO;
using Assets.Scripts.Record;
using Microsoft.AspNetCore.Builder;
using Startup;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The game as the phone runs it: one engine world for the process, booted once through the
    // Player to the main menu, with the server stand-in on this machine (the host names point here
    // through /etc/hosts, as .ci/run sets).
    public class GameFixture : IDisposable
    {
        public const int SavedCoins = 1234;

        private readonly WebApplication server;

        // What the top bar showed once the main menu came up, and the save game's energy then.
        public readonly string CoinsShown, EnergyShown;
        public readonly int SavedEnergy;

        public GameFixture()
        {
            Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            server = GameServer.Program.Start(Path.Combine(AppContext.BaseDirectory, "mail"), Path.Combine(AppContext.BaseDirectory, "res"), "http://127.0.0.1:80");
            // The phone already holds a save game with these coins.
            PropRecord.setPropCount("Coin", SavedCoins);
            Assert.True(Host.Boot(), Host.Screen());
            CoinsShown = Host.Text("TopBarPanel(Clone)/Currency/Coin/coinValue");
            EnergyShown = Host.Text("TopBarPanel(Clone)/Currency/Energy/energyValue");
            SavedEnergy = PropRecord.getPropCount("Energy");
        }

        public void Dispose()
        {
            server.StopAsync().Wait();
        }

        public static T Find<T>(string path) where T : Component
        {
            GameObject go = Host.Find(path);
            Assert.True(go != null, "nothing at " + path + "\n" + Host.Screen());
            return (T)go.GetComponent(typeof(T));
        }

        // Closes every panel opened over the main menu, as the phone's back key does. The day's
        // sign-in offer may stand over it: the main menu asks the server for it each time it shows.
        public static void BackToMainMenu()
        {
            for (int i = 0; i < 5 && !OnlyMainMenu(); i++)
                Host.Run("key Escape");
            Assert.True(OnlyMainMenu(), Host.Screen());
        }

        private static bool OnlyMainMenu()
        {
            return Host.MainMenuShown() && !Host.Shown("CharacterSelectPanel") && !Host.Shown("TaskPanel")
                && !Host.Shown("SystemSettingsPanel") && !Host.Shown("EmailPanel")
                && !Host.Shown("CoinShopPanel") && !Host.Shown("DiamondShopPanel") && !Host.Shown("NotifyPanel");
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }
}
