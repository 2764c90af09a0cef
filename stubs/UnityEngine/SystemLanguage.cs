// Stand-in for Unity's UnityEngine.SystemLanguage (engine not available here), Unity's values.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6
    }
}
