// Stand-in for Unity's UnityEngine.Renderer (engine not available here): draws nothing; keeps enabled,
// shadow flags and its material. As in Unity, reading material gives this renderer its own copy of
// the shared material (a blank one when it has none, the art being blank); sharedMaterial is shared.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private bool m_CastShadows = true;
        private bool m_ReceiveShadows = true;
        private Material m_Material;
        // The instance id of the renderer that owns m_Material as its own copy (a clone gets a new id).
        private int m_InstancedFor;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool castShadows { get { return m_CastShadows; } set { m_CastShadows = value; } }
        public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                m_InstancedFor = 0;
            }
        }

        public Material material
        {
            get
            {
                if (m_InstancedFor != GetInstanceID() || m_Material == null)
                {
                    Material copy = m_Material != null ? new Material(m_Material) : new Material();
                    copy.name = (m_Material != null ? m_Material.name : name) + " (Instance)";
                    m_Material = copy;
                    m_InstancedFor = GetInstanceID();
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_InstancedFor = GetInstanceID();
            }
        }
    }
}
