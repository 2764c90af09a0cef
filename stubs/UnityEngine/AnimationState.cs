// Stand-in for Unity's UnityEngine.AnimationState (engine not available here): the play state of one clip
// in an Animation: time, speed, wrap mode, enabled (playing).
namespace UnityEngine
{
    public sealed class AnimationState : TrackedReference
    {
        internal Animation m_Animation;
        internal AnimationClip m_Clip;
        internal string m_Name;
        internal float m_Time;
        internal bool m_Enabled;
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

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float length { get { return m_Clip.length; } }
        public AnimationClip clip { get { return m_Clip; } }
        public string name { get { return m_Name; } set { m_Name = value; } }
    }
}
