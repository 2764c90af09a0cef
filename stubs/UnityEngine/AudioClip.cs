// Stand-in for Unity's UnityEngine.AudioClip (engine not available here): a silent clip; only its length
// (1 s for a placeholder).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float m_Length = 1f;

        public AudioClip() { }

        public float length { get { return m_Length; } }
    }
}
