// Stand-in for Unity's UnityEngine.Animator (engine not available here): a Mecanim controller, state only:
// Play(name) records the state now playing; nothing moves.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string m_State;
        private float m_Speed = 1f;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; }
    }
}
