// Stand-in for Unity's UnityEngine.AudioSource (engine not available here): plays nothing aloud,
// keeps the state: clip, playing/paused, time (advanced in Update in real time, as sound is not
// slowed by Time.timeScale; a clip that does not loop stops at its length), volume, pitch, loop;
// plays on Awake when playOnAwake and a clip is set.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Playing;
        private bool m_Paused;
        private float m_Time;
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private bool m_Loop;
        private bool m_PlayOnAwake = true;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public void Play()
        {
            if (m_Clip == null) return;
            if (!m_Paused) m_Time = 0f;
            m_Paused = false;
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        public void Pause()
        {
            if (m_Playing) m_Paused = true;
        }

        // A one-shot plays over whatever is playing and changes no state.
        public void PlayOneShot(AudioClip clip) { }

        private void Awake()
        {
            if (m_PlayOnAwake && m_Clip != null) Play();
        }

        private void Update()
        {
            if (!m_Playing || m_Paused || m_Clip == null) return;
            m_Time += Time.unscaledDeltaTime * Mathf.Abs(m_Pitch);
            float length = m_Clip.length;
            if (m_Time < length) return;
            if (m_Loop && length > 0f) m_Time = m_Time % length;
            else Stop();
        }
    }
}
