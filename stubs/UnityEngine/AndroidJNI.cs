// Stand-in for Unity's UnityEngine.AndroidJNI (engine not available here): the JNI entry the game calls
// before using Java from another thread. There is no Java VM here; the Java classes are C# stand-ins
// (stubs/Android), so attaching has nothing to do.
namespace UnityEngine
{
    public sealed class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }
}
