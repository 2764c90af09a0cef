// Stand-in for Unity's UnityEngine.Animation (engine not available here): legacy animation by clip name,
// state only (nothing is drawn). Each clip has an AnimationState whose time advances with Time in
// Update; a clip that does not loop stops at its length, then the next queued clip starts.
// Clips: those added with AddClip, and those a view lists in the private "clips" member
// ("name[:length[:WrapMode]]" separated by spaces or ';', e.g. clips=run:0.8:Loop jump:1). When a
// view lists none, a clip named by the code is a 1 s placeholder made on first use (the art is blank).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> m_States = new List<AnimationState>();
        private List<string> m_Queue = new List<string>();
        private AnimationClip m_Clip;
        private WrapMode m_WrapMode = WrapMode.Default;
        private bool m_Listed;
        private bool m_PlayAutomatically = true;

        // The view's list of clips (see the file comment).
        private string clips
        {
            set
            {
                m_Listed = true;
                foreach (string entry in (value ?? string.Empty).Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = entry.Split(':');
                    float length = 1f;
                    if (p.Length > 1) float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out length);
                    AnimationClip c = new AnimationClip(p[0], length);
                    WrapMode mode;
                    if (p.Length > 2 && Enum.TryParse(p[2], true, out mode)) c.wrapMode = mode;
                    AddClip(c, p[0]);
                    if (m_Clip == null) m_Clip = c;
                }
            }
        }

        // After Instantiate the copied list still holds the original's states: give the copy its own.
        private List<AnimationState> States()
        {
            if (m_States.Count > 0 && (object)m_States[0].m_Animation != this)
            {
                List<AnimationState> own = new List<AnimationState>();
                foreach (AnimationState s in m_States)
                {
                    AnimationState c = new AnimationState(this, s.m_Clip, s.m_Name);
                    c.m_WrapMode = s.m_WrapMode;
                    c.m_Speed = s.m_Speed;
                    c.m_Layer = s.m_Layer;
                    own.Add(c);
                }
                m_States = own;
                m_Queue = new List<string>(m_Queue);
            }
            return m_States;
        }

        private AnimationState Find(string name)
        {
            foreach (AnimationState s in States())
                if (s.m_Name == name) return s;
            return null;
        }

        private AnimationState FindOrMake(string name)
        {
            if (name == null) return null;
            AnimationState s = Find(name);
            if (s == null && !m_Listed)
            {
                AddClip(new AnimationClip(name, 1f), name);
                s = Find(name);
            }
            return s;
        }

        public AnimationState this[string name] { get { return FindOrMake(name); } }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States())
                    if (s.m_Enabled) return true;
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = Find(name);
            return s != null && s.m_Enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState old = Find(newName);
            if (old != null) States().Remove(old);
            AnimationState s = new AnimationState(this, clip, newName);
            if (m_WrapMode != WrapMode.Default && clip.wrapMode == WrapMode.Default) s.m_WrapMode = m_WrapMode;
            States().Add(s);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = FindOrMake(name);
            return s == null ? null : s.m_Clip;
        }

        public int GetClipCount() { return States().Count; }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        // Starts the clip (from its start unless it is already playing) and stops the others.
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = FindOrMake(animation);
            if (s == null) return false;
            foreach (AnimationState o in States())
            {
                if (o == s) continue;
                if (mode == PlayMode.StopAll || o.m_Layer == s.m_Layer) StopState(o);
            }
            if (!s.m_Enabled) s.m_Time = 0f;
            s.m_Enabled = true;
            return true;
        }

        // Without blending, a cross-fade switches to the clip at once.
        public void CrossFade(string animation) { Play(animation, PlayMode.StopSameLayer); }

        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

        public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            AnimationState s = FindOrMake(animation);
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                m_Queue.Clear();
                Play(animation, PlayMode.StopSameLayer);
            }
            else
            {
                States();
                m_Queue.Add(animation);
            }
            return s;
        }

        public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }

        private static void StopState(AnimationState s)
        {
            s.m_Enabled = false;
            s.m_Time = 0f;
        }

        public void Stop()
        {
            m_Queue.Clear();
            foreach (AnimationState s in States()) StopState(s);
        }

        public void Rewind()
        {
            foreach (AnimationState s in States()) s.m_Time = 0f;
        }

        public IEnumerator GetEnumerator() { return new List<AnimationState>(States()).GetEnumerator(); }

        private void Awake()
        {
            if (m_PlayAutomatically && m_Clip != null) Play(m_Clip.name, PlayMode.StopSameLayer);
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            bool ended = false;
            foreach (AnimationState s in States().ToArray())
            {
                if (!s.m_Enabled) continue;
                s.m_Time += dt * s.m_Speed;
                float length = s.length;
                WrapMode mode = s.m_WrapMode;
                if (mode == WrapMode.Default) mode = m_WrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) continue;
                if ((s.m_Speed >= 0f && s.m_Time >= length) || (s.m_Speed < 0f && s.m_Time <= 0f))
                {
                    StopState(s);
                    ended = true;
                }
            }
            if (ended && m_Queue.Count > 0 && !isPlaying)
            {
                string next = m_Queue[0];
                m_Queue.RemoveAt(0);
                Play(next, PlayMode.StopSameLayer);
            }
        }
    }
}
