// Stand-in for Unity's UnityEngine.QualitySettings (engine not available here): the quality level index
// (the project's settings are not available; level 0, the lowest, is the one set here by default).
namespace UnityEngine
{
    public sealed class QualitySettings : Object
    {
        private static int s_Level;

        public static int GetQualityLevel() { return s_Level; }
    }
}
