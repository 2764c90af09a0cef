// Stand-in for Unity's UnityEngine.ScriptableObject (engine not available here): a data object that
// is not attached to a GameObject; CreateInstance makes one and sends it Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.CallLifecycle(so, "Awake");
            Messages.CallLifecycle(so, "OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type type = TypeFinder.FindByName(className, typeof(ScriptableObject));
            return type == null ? null : CreateInstance(type);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
