// Stand-in for Unity's UnityEngine.QueueMode (engine not available here): when a queued animation starts.
namespace UnityEngine
{
    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }
}
