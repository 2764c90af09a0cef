// Stand-in for Unity's UnityEngine.PlayMode (engine not available here): which clips Animation.Play stops.
namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }
}
