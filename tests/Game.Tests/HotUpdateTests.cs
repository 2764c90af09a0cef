using System;
using System.IO;
using System.Linq;
using Startup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The hot update of asset bundles, as a phone in bundle mode runs it from the launch scene
    // against the server stand-in's resource folder (the build's res/).
    [Collection("game")]
    public class HotUpdateTests
    {
        [Fact]
        public void The_launch_scene_in_bundle_mode_unpacks_downloads_the_newer_bundle_and_loads_a_panel_from_it()
        {
            GameFixture.BackToMainMenu();
            string[] newest = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "res", "allNewestAsset.txt"));
            string panelBundle = newest.First(line => line.StartsWith("MainMenuPanel_"));
            ResourceManagerEx manager = ResourceManagerEx.Singleton();
            // The bundle mode the launch scene's manager has ticked (GAME_BUNDLE_MODE).
            manager.isAseetBundleMode = true;
            try
            {
                // The launch scene loads twice on the way to the main menu; Login checks each time.
                for (int i = 0; i < 2; i++)
                {
                    Engine.LoadScene(0);
                    Assert.True(Engine.RunUntil(() => !Host.Shown("Login"), 30f), "the check did not end\n" + Host.Screen());
                }
                string[] versions = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "AssetsBundle", "versions.txt"));
                Assert.Equal(newest[0], versions[0]);
                Assert.Contains(panelBundle, versions);
                Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "AssetsBundle", panelBundle)));

                manager.IEAsynLoadAssetBundle("MainMenuPanel");
                Engine.Run(0.1f);
                Assert.NotNull(ResourceCMFun.GetPrefab("Prefab/UI/MainMenuPanel/MainMenuPanel", "MainMenuPanel"));
            }
            finally
            {
                manager.UnloadAssetBundle("MainMenuPanel");
                manager.isAseetBundleMode = false;
                Engine.LoadScene(2);
                Assert.True(Engine.RunUntil(Host.MainMenuShown, 30f), Host.Screen());
            }
        }
    }
}
