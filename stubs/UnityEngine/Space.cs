// Stand-in for Unity's UnityEngine.Space (engine not available here): the frame Transform moves in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
