// Stand-in for Unity's UnityEngine.Application (engine not available here): the player as seen
// from the game. It runs as the Android player (platform Android, not the editor); scenes are the
// ones the start registered (Engine.RegisterScene); persistentDataPath is the folder named by the
// environment variable GAME_DATA (default: ./persistent in the working folder); dataPath is the
// install folder (the folder of the running program) and streamingAssetsPath a file:// URL of its
// StreamingAssets folder, as the game reads it with WWW.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        static string s_PersistentDataPath;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                    if (string.IsNullOrEmpty(dir)) dir = "persistent";
                    s_PersistentDataPath = Path.GetFullPath(dir).TrimEnd('/', '\\');
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        public static string streamingAssetsPath { get { return "file://" + dataPath + "/StreamingAssets"; } }

        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.Chinese;

        public static int targetFrameRate { get; set; } = -1;

        public static int loadedLevel { get { return PlayerLoop.s_LoadedLevel; } }

        public static void LoadLevel(int index) { PlayerLoop.RequestLoad(index); }

        public static AsyncOperation LoadLevelAsync(int index) { return PlayerLoop.RequestLoadAsync(index); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            Engine.s_QuitRequested = true;
        }
    }
}
