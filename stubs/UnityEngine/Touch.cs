// Stand-in for Unity's UnityEngine.Touch (engine not available here): one finger on the screen in
// this frame, as fed by the start's commands (Engine.Tap / Engine.Swipe).
namespace UnityEngine
{
    public struct Touch
    {
        internal int m_FingerId;
        internal Vector2 m_Position;
        internal Vector2 m_PositionDelta;
        internal float m_TimeDelta;
        internal int m_TapCount;
        internal TouchPhase m_Phase;

        public int fingerId { get { return m_FingerId; } }
        public Vector2 position { get { return m_Position; } }
        public Vector2 deltaPosition { get { return m_PositionDelta; } }
        public float deltaTime { get { return m_TimeDelta; } }
        public int tapCount { get { return m_TapCount; } }
        public TouchPhase phase { get { return m_Phase; } }
    }
}
