// Stand-in for Unity's UnityEngine.YieldInstruction (engine not available here): the base of the
// objects a coroutine yields to wait (WaitForSeconds, Coroutine, AsyncOperation...).
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
