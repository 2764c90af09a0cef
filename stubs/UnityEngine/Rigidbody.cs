// Stand-in for Unity's UnityEngine.Rigidbody (engine not available here): a body moved by the Physics
// stand-in each fixed step: forces added with AddForce, gravity when useGravity, velocity moving its
// transform. A kinematic body is not moved. Rotation is not simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private Vector3 m_Velocity;
        private Vector3 m_PendingVelocityChange;
        private float m_Mass = 1f;
        private float m_Drag;
        private bool m_UseGravity = true;
        private bool m_IsKinematic;
        private bool m_FreezeRotation;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool freezeRotation { get { return m_FreezeRotation; } set { m_FreezeRotation = value; } }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        // Force and Acceleration act over one fixed step; Impulse and VelocityChange at once.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic) return;
            float m = m_Mass > 0f ? m_Mass : 1f;
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: m_PendingVelocityChange += force * (dt / m); break;
                case ForceMode.Acceleration: m_PendingVelocityChange += force * dt; break;
                case ForceMode.Impulse: m_PendingVelocityChange += force / m; break;
                default: m_PendingVelocityChange += force; break;
            }
        }

        // One fixed step of motion.
        internal void Integrate(float dt)
        {
            if (m_IsKinematic)
            {
                m_PendingVelocityChange = Vector3.zero;
                return;
            }
            m_Velocity += m_PendingVelocityChange;
            m_PendingVelocityChange = Vector3.zero;
            if (m_UseGravity) m_Velocity += Physics.gravity * dt;
            if (m_Drag > 0f) m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);
            if (m_Velocity.sqrMagnitude > 0f) transform.position = transform.position + m_Velocity * dt;
        }
    }
}
