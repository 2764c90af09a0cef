// Stand-in for Unity's UnityEngine.CapsuleCollider (engine not available here): a capsule (center, radius,
// height, direction 0=X 1=Y 2=Z) in its transform's space.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        /// <summary>
        /// Direction stays 1 (the Y axis) because nothing here sets it, unlike Unity's settable
        /// direction, so GetShape always takes the default case.
        /// </summary>
        private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        internal override PhysicsShape GetShape()
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(m_Center);
            Vector3 s = t.lossyScale;
            Vector3 axis;
            float along, across;
            switch (m_Direction)
            {
                case 0: axis = Vector3.right; along = Mathf.Abs(s.x); across = MaxAbs(s.y, s.z); break;
                case 2: axis = Vector3.forward; along = Mathf.Abs(s.z); across = MaxAbs(s.x, s.y); break;
                default: axis = Vector3.up; along = Mathf.Abs(s.y); across = MaxAbs(s.x, s.z); break;
            }
            float r = m_Radius * across;
            float half = Mathf.Max(0f, m_Height * along * 0.5f - r);
            Vector3 w = (t.rotation * axis) * half;
            return PhysicsShape.Capsule(c - w, c + w, r);
        }
    }
}
