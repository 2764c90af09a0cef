// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): a data object that
// is not attached to a GameObject.

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
