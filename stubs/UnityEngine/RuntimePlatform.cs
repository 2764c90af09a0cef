// Stand-in for Unity's UnityEngine.RuntimePlatform (engine not available here), Unity's values.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11
    }
}
