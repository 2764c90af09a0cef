// Stand-in for Unity's UnityEngine.Material (engine not available here): a material's properties by name
// (colours, textures with offset and scale, floats) and render queue; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Shader m_Shader;
        private int m_RenderQueue = -1;
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        private Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material() { }

        public Material(Shader shader) { m_Shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        // -1 means "the shader's queue" (2000, geometry) as in Unity.
        public int renderQueue
        {
            get { return m_RenderQueue < 0 ? 2000 : m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public bool HasProperty(string propertyName)
        {
            return m_Colors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName) || m_Floats.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            return m_Textures.TryGetValue(propertyName, out t) ? t : null;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }

        public Vector2 GetTextureScale(string propertyName)
        {
            Vector2 v;
            return m_Scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
        }

        public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_Floats.TryGetValue(propertyName, out f) ? f : 0f;
        }
    }
}
