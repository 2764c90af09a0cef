// Stand-in for Unity's UnityEngine.WrapMode (engine not available here): what an animation does at its end.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}
