// Stand-in for Unity's UnityEngine.AnimationClip (engine not available here): a clip with no curves, only
// its length (1 s for a placeholder unless a view says otherwise) and wrap mode.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal float m_Length = 1f;
        private WrapMode m_WrapMode = WrapMode.Default;

        public AnimationClip() { }

        internal AnimationClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length { get { return m_Length; } }

        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
    }
}
