// Stand-in for Unity's UnityEngine.Screen (engine not available here): the phone's screen size
// (1280x720 landscape unless the start sets another with Engine.SetScreenSize), orientation and
// sleep timeout. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Screen
    {
        internal static int s_Width = 1280;
        internal static int s_Height = 720;

        public static int width { get { return s_Width; } }

        public static int height { get { return s_Height; } }

        public static float dpi { get { return 320f; } }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static int sleepTimeout { get; set; } = -2;

        public static bool fullScreen { get; set; } = true;

        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }
}
