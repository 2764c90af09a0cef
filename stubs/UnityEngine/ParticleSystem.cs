// Stand-in for Unity's UnityEngine.ParticleSystem (engine not available here): emits nothing visible, keeps
// the state: playing/paused, time (advanced in Update; a system that does not loop stops after its
// duration), duration, loop; plays on Awake when playOnAwake. Play(true)/Stop(true) reach the
// particle systems below it too.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private bool m_PlayOnAwake = true;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;

        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { return !m_Playing; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public int particleCount { get { return 0; } }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (!p.m_Paused) p.m_Time = 0f;
                p.m_Paused = false;
                p.m_Playing = true;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p.m_Playing = false;
                p.m_Paused = false;
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
                if (p.m_Playing) p.m_Paused = true;
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.m_Time = 0f;
        }

        public bool IsAlive() { return m_Playing; }

        private void Awake()
        {
            if (m_PlayOnAwake) Play(false);
        }

        private void Update()
        {
            if (!m_Playing || m_Paused) return;
            m_Time += Time.deltaTime;
            if (m_Time < m_Duration) return;
            if (m_Loop && m_Duration > 0f) m_Time = m_Time % m_Duration;
            else m_Playing = false;
        }
    }
}
