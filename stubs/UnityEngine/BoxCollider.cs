// Stand-in for Unity's UnityEngine.BoxCollider (engine not available here): a box (center, size) in its
// transform's space; tested as the world-aligned box around it.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override PhysicsShape GetShape()
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(m_Center);
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 hx = r * new Vector3(m_Size.x * s.x * 0.5f, 0f, 0f);
            Vector3 hy = r * new Vector3(0f, m_Size.y * s.y * 0.5f, 0f);
            Vector3 hz = r * new Vector3(0f, 0f, m_Size.z * s.z * 0.5f);
            Vector3 e = new Vector3(
                Mathf.Abs(hx.x) + Mathf.Abs(hy.x) + Mathf.Abs(hz.x),
                Mathf.Abs(hx.y) + Mathf.Abs(hy.y) + Mathf.Abs(hz.y),
                Mathf.Abs(hx.z) + Mathf.Abs(hy.z) + Mathf.Abs(hz.z));
            return PhysicsShape.Box(c - e, c + e);
        }
    }
}
