// Stand-in for Unity's UnityEngine.Touch (engine not available here): one finger on the screen in
// this frame, as fed by the start's commands (Engine.Swipe).
namespace UnityEngine
{
    public struct Touch
    {
        internal Vector2 m_Position;
        internal Vector2 m_PositionDelta;
        internal TouchPhase m_Phase;

        public Vector2 position { get { return m_Position; } }
        public Vector2 deltaPosition { get { return m_PositionDelta; } }
        public TouchPhase phase { get { return m_Phase; } }
    }
}
