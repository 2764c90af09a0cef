// Stand-in for Unity's UnityEngine.WWWForm (engine not available here): form fields for a WWW POST, sent
// url-encoded, or as multipart/form-data once binary data is added.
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
        private readonly List<string> m_FileNames = new List<string>();
        private readonly List<string> m_Types = new List<string>();
        private readonly string m_Boundary = "----UnityFormBoundary" + System.Guid.NewGuid().ToString("N").Substring(0, 16);
        private bool m_Multipart;

        public WWWForm() { }

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Names.Add(fieldName);
            m_Values.Add(e.GetBytes(value ?? string.Empty));
            m_FileNames.Add(null);
            m_Types.Add("text/plain; charset=\"" + e.WebName + "\"");
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Names.Add(fieldName);
            m_Values.Add(contents ?? new byte[0]);
            m_FileNames.Add(fileName ?? fieldName + ".dat");
            m_Types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream s = new MemoryStream();
                if (!m_Multipart)
                {
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        if (i > 0) s.WriteByte((byte)'&');
                        Write(s, HttpUtility.UrlEncode(m_Names[i]) + "=" + HttpUtility.UrlEncode(m_Values[i]));
                    }
                    return s.ToArray();
                }
                for (int i = 0; i < m_Names.Count; i++)
                {
                    Write(s, "--" + m_Boundary + "\r\n");
                    string disposition = "Content-Disposition: form-data; name=\"" + m_Names[i] + "\"";
                    if (m_FileNames[i] != null) disposition += "; filename=\"" + m_FileNames[i] + "\"";
                    Write(s, disposition + "\r\nContent-Type: " + m_Types[i] + "\r\n\r\n");
                    s.Write(m_Values[i], 0, m_Values[i].Length);
                    Write(s, "\r\n");
                }
                Write(s, "--" + m_Boundary + "--\r\n");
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
