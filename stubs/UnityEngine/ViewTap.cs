// Stand-in for the tap binding that Unity's editor stores in a prefab (an NGUI EventDelegate set in
// the inspector, e.g. a button's onClick): a view line "Name: ... -> Method" puts this component on
// the object. A tap (NGUI's OnClick message) calls Method on the nearest component that has it,
// on this object first, then on its ancestors.
namespace UnityEngine
{
    public sealed class ViewTap : MonoBehaviour
    {
        public string method;

        void OnClick()
        {
            if (string.IsNullOrEmpty(method)) return;
            for (Transform t = transform; (object)t != null; t = t.m_Parent)
            {
                foreach (Component c in t.m_GameObject.m_Components.ToArray())
                {
                    if (c is ViewTap || c.m_Destroyed) continue;
                    System.Reflection.MethodInfo m = Messages.Find(c.GetType(), method, true);
                    if (m == null) continue;
                    Messages.Call(c, m, gameObject);
                    return;
                }
            }
            Debug.LogWarning("Tap on " + name + ": no component above it has a method " + method);
        }
    }
}
