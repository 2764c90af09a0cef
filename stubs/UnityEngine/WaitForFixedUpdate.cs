// Stand-in for Unity's UnityEngine.WaitForFixedUpdate (engine not available here): a coroutine that
// yields it resumes after the next fixed step (FixedUpdate and physics).
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }
}
