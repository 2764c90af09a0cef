// Stand-in for Unity's UnityEngine.Collision (engine not available here): the argument of OnCollisionEnter/Exit,
// naming the other object of the pair.
namespace UnityEngine
{
    public class Collision
    {
        internal Collider m_Collider;

        internal Collision(Collider other)
        {
            m_Collider = other;
        }

        public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }
    }
}
