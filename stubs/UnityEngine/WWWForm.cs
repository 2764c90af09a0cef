// Stand-in for Unity's UnityEngine.WWWForm (engine not available here): form fields for a WWW POST, sent
// url-encoded.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        private readonly List<string> m_Names = new List<string>();
        private readonly List<byte[]> m_Values = new List<byte[]>();

        public WWWForm() { }

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Names.Add(fieldName);
            m_Values.Add(e.GetBytes(value ?? string.Empty));
        }

        /// <summary>
        /// This form is always url-encoded: the stub has no binary fields, so it never builds the
        /// multipart body Unity uses when a form holds binary data.
        /// </summary>
        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream s = new MemoryStream();
                for (int i = 0; i < m_Names.Count; i++)
                {
                    if (i > 0) s.WriteByte((byte)'&');
                    Write(s, HttpUtility.UrlEncode(m_Names[i]) + "=" + HttpUtility.UrlEncode(m_Values[i]));
                }
                return s.ToArray();
            }
        }

        private static void Write(Stream s, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }
    }
}
