// Stand-in for Unity's UnityEngine.Time (engine not available here): game time advanced by the
// stand-in's frame loop in a fixed step (Engine.FrameTime of real time a frame, times timeScale),
// so runs repeat exactly. realtimeSinceStartup follows the same unscaled steps.
namespace UnityEngine
{
    public sealed class Time
    {
        internal const float Step = 1f / 30f;

        static double s_Time;
        static double s_Unscaled;
        static double s_FixedTime;
        static double s_FixedAccumulator;
        static float s_DeltaTime;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = Step;
        static int s_FrameCount;
        internal static bool s_InFixedStep;

        public static float time { get { return s_InFixedStep ? (float)s_FixedTime : (float)s_Time; } }

        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

        public static float smoothDeltaTime { get { return s_DeltaTime; } }

        public static float unscaledDeltaTime { get { return s_FrameCount == 0 ? 0f : Step; } }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { if (value > 0f) s_FixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }

        public static int frameCount { get { return s_FrameCount; } }

        internal static void BeginFrame()
        {
            s_FrameCount++;
            s_Unscaled += Step;
            s_DeltaTime = Step * s_TimeScale;
            s_Time += s_DeltaTime;
            s_FixedAccumulator += s_DeltaTime;
        }

        // True once for each fixed step that fits into the game time gone by.
        internal static bool TakeFixedStep()
        {
            if (s_FixedAccumulator + 1e-6 < s_FixedDeltaTime) return false;
            s_FixedAccumulator -= s_FixedDeltaTime;
            s_FixedTime += s_FixedDeltaTime;
            return true;
        }
    }
}
