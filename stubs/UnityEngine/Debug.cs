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

        public static void Log(object message, Object context) { Write(string.Empty, message); }

        public static void LogWarning(object message) { Write("Warning: ", message); }

        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }

        public static void LogError(object message) { Engine.s_ErrorCount++; Write("Error: ", message); }

        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception) { Engine.s_ErrorCount++; Write("Exception: ", exception); }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }

        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

        public static void DrawLine(Vector3 start, Vector3 end) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        public static void DrawRay(Vector3 start, Vector3 dir) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        public static void Break() { }

        public static bool isDebugBuild { get { return true; } }
    }
}
