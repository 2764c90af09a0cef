// Stand-in for Unity's UnityEngine.AsyncOperation (engine not available here): the handle of a
// scene load started with Application.LoadLevelAsync; it is done a frame or two later.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        internal int m_Level = -1;
        internal int m_FramesLeft;

        public bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_Progress; } }
    }
}
