// Stand-in for Unity's UnityEngine.Debug (engine not available here): log messages go to the
// console (Engine.Log, standard output unless the start sets another writer), warnings and errors
// marked as such.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Engine.Log.WriteLine(prefix + text);
        }

        public static void Log(object message) { Write(string.Empty, message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogError(object message) { Write("Error: ", message); }

        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }
}
