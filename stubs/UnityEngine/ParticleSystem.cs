// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here): emits nothing visible, keeps
// the state: playing, time (advanced in Update; a system that does not loop stops after its
// duration), duration, loop; plays on Awake. Play(true) reaches the particle systems below it too.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private bool m_Playing;
        private float m_Time;

        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.m_Time = 0f;
                p.m_Playing = true;
            }
        }

        private void Awake()
        {
            if (m_PlayOnAwake) Play(false);
        }

        private void Update()
        {
            if (!m_Playing) return;
            m_Time += Time.deltaTime;
            if (m_Time < m_Duration) return;
            if (m_Loop && m_Duration > 0f) m_Time = m_Time % m_Duration;
            else m_Playing = false;
        }
    }
}
