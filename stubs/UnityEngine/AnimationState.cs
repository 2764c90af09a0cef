// Stand-in for Unity's UnityEngine.AnimationState (engine not available here): the play state of one clip
// in an Animation: time, speed, wrap mode, enabled (playing), weight.
namespace UnityEngine
{
    public sealed class AnimationState : TrackedReference
    {
        internal Animation m_Animation;
        internal AnimationClip m_Clip;
        internal string m_Name;
        internal float m_Time;
        internal bool m_Enabled;
        internal float m_Weight;
        internal float m_Speed = 1f;
        internal WrapMode m_WrapMode;
        internal int m_Layer;

        internal AnimationState(Animation animation, AnimationClip clip, string name)
        {
            m_Animation = animation;
            m_Clip = clip;
            m_Name = name;
            m_WrapMode = clip.wrapMode;
        }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public float weight { get { return m_Weight; } set { m_Weight = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float length { get { return m_Clip.length; } }
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        public AnimationClip clip { get { return m_Clip; } }
        public string name { get { return m_Name; } set { m_Name = value; } }

        public float normalizedTime
        {
            get { return length > 0f ? m_Time / length : 0f; }
            set { m_Time = value * length; }
        }
    }
}
