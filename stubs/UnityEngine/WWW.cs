// Stand-in for Unity's UnityEngine.WWW (engine not available here): a download: HTTP GET, or POST with a
// WWWForm, over System.Net.Http.HttpClient, and file:// (or plain path) reads from disk. A coroutine
// that yields it waits until it is done. error is null on success, else the reason (a status such as
// "404 Not Found"); text and bytes are the body; assetBundle opens the body as an asset bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public sealed class WWW : IDisposable, IYieldWait
    {
        private static readonly HttpClient s_Client = new HttpClient();

        private readonly string m_Url;
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private volatile bool m_Done;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;
        private long m_Received;
        private long m_Expected = -1;
        private AssetBundle m_AssetBundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            string path = LocalPath(url);
            if (path != null)
            {
                // A local file is read synchronously here, so the download is already done when
                // the constructor returns, whereas Unity loads file URLs asynchronously, as it
                // does network ones.
                ReadFile(path);
                return;
            }
            Task.Run(() => Fetch(url, postData, headers));
        }

        bool IYieldWait.keepWaiting { get { return !m_Done; } }

        public float progress
        {
            get
            {
                if (m_Done) return 1f;
                long expected = Interlocked.Read(ref m_Expected);
                if (expected <= 0) return 0f;
                return Mathf.Clamp01((float)Interlocked.Read(ref m_Received) / expected);
            }
        }

        public string error { get { return m_Done ? m_Error : null; } }

        public byte[] bytes
        {
            get
            {
                if (!m_Done) return new byte[0];
                return m_Bytes;
            }
        }

        public string text
        {
            get
            {
                // The body is always decoded as UTF-8, with a leading BOM dropped, whatever
                // charset the response's Content-Type names, whereas Unity's download handler
                // takes the charset from that header.
                if (!m_Done) return string.Empty;
                byte[] b = m_Bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // The body as an asset bundle (the same one on every read); null when it is not one.
        public AssetBundle assetBundle
        {
            get
            {
                if (!m_Done || m_Error != null) return null;
                if (m_AssetBundle == null)
                {
                    m_AssetBundle = AssetBundle.FromBytes(m_Bytes, m_Url);
                    if (m_AssetBundle == null) Debug.LogError("The asset bundle '" + m_Url + "' can't be loaded because it is not a valid asset bundle.");
                }
                return m_AssetBundle;
            }
        }

        public void Dispose()
        {
            if (!m_Done) m_Cancel.Cancel();
        }

        public static string EscapeURL(string s) { return s == null ? null : HttpUtility.UrlEncode(s, Encoding.UTF8); }

        public static string UnEscapeURL(string s) { return s == null ? null : HttpUtility.UrlDecode(s, Encoding.UTF8); }

        // A file:// URL (or a path without a scheme) as a local path; null for a network URL.
        private static string LocalPath(string url)
        {
            if (url == null) return null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return url.Substring(7);
            // A jar:file URL loses its '!' and is read as a plain path on disk, whereas Unity on
            // Android reads the entry inside the archive that the part before the '!' names.
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
            {
                string p = url.Substring(11);
                int bang = p.IndexOf('!');
                return bang < 0 ? p : p.Substring(0, bang) + p.Substring(bang + 1);
            }
            if (url.Contains("://")) return null;
            return url;
        }

        private void ReadFile(string path)
        {
            try
            {
                m_Bytes = File.ReadAllBytes(path);
                m_Received = m_Bytes.Length;
                m_Expected = m_Bytes.Length;
            }
            catch (Exception e)
            {
                m_Error = e is FileNotFoundException || e is DirectoryNotFoundException
                    ? "Couldn't open file " + path
                    : e.Message;
            }
            m_Done = true;
        }

        private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                string contentType = null;
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                        else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token).ConfigureAwait(false))
                {
                    if (response.Content.Headers.ContentLength.HasValue) Interlocked.Exchange(ref m_Expected, response.Content.Headers.ContentLength.Value);
                    MemoryStream body = new MemoryStream();
                    using (Stream s = await response.Content.ReadAsStreamAsync(m_Cancel.Token).ConfigureAwait(false))
                    {
                        byte[] buffer = new byte[16384];
                        int n;
                        while ((n = await s.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token).ConfigureAwait(false)) > 0)
                        {
                            body.Write(buffer, 0, n);
                            Interlocked.Add(ref m_Received, n);
                        }
                    }
                    m_Bytes = body.ToArray();
                    if (!response.IsSuccessStatusCode)
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (OperationCanceledException)
            {
                m_Error = "Request aborted";
            }
            catch (Exception e)
            {
                Exception inner = e;
                while (inner.InnerException != null) inner = inner.InnerException;
                m_Error = inner.Message;
            }
            m_Done = true;
        }
    }
}
