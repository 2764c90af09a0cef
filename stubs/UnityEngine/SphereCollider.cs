// Stand-in for Unity's UnityEngine.SphereCollider (engine not available here): a sphere (center, radius)
// in its transform's space, the radius scaled by the largest axis of the scale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override PhysicsShape GetShape()
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(m_Center);
            Vector3 s = t.lossyScale;
            float r = m_Radius * MaxAbs(MaxAbs(s.x, s.y), s.z);
            return PhysicsShape.Capsule(c, c, r);
        }
    }
}
