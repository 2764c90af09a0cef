// Stand-in for Unity's UnityEngine.Behaviour (engine not available here): a component that can be
// enabled and disabled; enabling fires OnEnable (and Start before its first Update), disabling
// fires OnDisable and stops Update/LateUpdate/FixedUpdate.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                PlayerLoop.EnabledChanged(this);
            }
        }
    }
}
