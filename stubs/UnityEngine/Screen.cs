// Stand-in for Unity's UnityEngine.Screen (engine not available here): the phone's screen size
// (1280x720 landscape) and orientation. Nothing is drawn.
namespace UnityEngine
{
    public sealed class Screen
    {
        internal static int s_Width = 1280;
        internal static int s_Height = 720;

        public static int width { get { return s_Width; } }

        public static int height { get { return s_Height; } }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }
}
