// Stand-in for Unity's UnityEngine.AndroidJavaClass (engine not available here): a Java class whose static
// members (CallStatic, GetStatic, SetStatic) go to the C# stand-in of the same full name in the
// assembly "Android" (see AndroidJavaObject).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            m_Type = FindClass(className);
        }
    }
}
