// Stand-in for Unity's UnityEngine.Collision (engine not available here): the argument of OnCollisionEnter/Exit,
// describing the other collider of the pair.
namespace UnityEngine
{
    public class Collision
    {
        internal Collider m_Collider;
        internal Vector3 m_RelativeVelocity;

        internal Collision(Collider other, Vector3 relativeVelocity)
        {
            m_Collider = other;
            m_RelativeVelocity = relativeVelocity;
        }

        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Collider == null ? null : m_Collider.attachedRigidbody; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
        public GameObject gameObject { get { return m_Collider == null ? null : m_Collider.gameObject; } }
        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
    }
}
