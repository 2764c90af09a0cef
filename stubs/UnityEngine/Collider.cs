// Stand-in for Unity's UnityEngine.Collider (engine not available here): the base of the box, sphere and
// capsule colliders. Its world shape comes from its transform's position, rotation and scale; the
// Physics stand-in uses it for raycasts and for trigger/collision messages.
namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool m_Enabled = true;
        internal bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The rigidbody on this object or the nearest one above it.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // A collider of no particular shape is a point at its transform.
        internal virtual PhysicsShape GetShape()
        {
            Vector3 p = transform.position;
            return PhysicsShape.Capsule(p, p, 0f);
        }

        internal static float MaxAbs(float a, float b)
        {
            a = Mathf.Abs(a);
            b = Mathf.Abs(b);
            return a > b ? a : b;
        }
    }
}
