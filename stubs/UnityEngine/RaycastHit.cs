// Stand-in for Unity's UnityEngine.RaycastHit (engine not available here): what a ray or cast hit (collider, distance).
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        // The hit body's transform when the collider has a rigidbody, else the collider's.
        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                Rigidbody rb = m_Collider.attachedRigidbody;
                return rb != null ? rb.transform : m_Collider.transform;
            }
        }
    }
}
