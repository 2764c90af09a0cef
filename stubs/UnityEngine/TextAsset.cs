// Stand-in for Unity's UnityEngine.TextAsset (engine not available here): a text file under
// Resources (.txt, .xml, .bytes, .csv, .json), loaded with Resources.Load; text is read as UTF-8.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes = new byte[0];

        public TextAsset() { }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public override string ToString() { return text; }
    }
}
