// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (engine not available here): a coroutine that
// yields it resumes at the end of the frame, after LateUpdate.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
