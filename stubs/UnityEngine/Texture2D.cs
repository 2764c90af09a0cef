// Stand-in for Unity's UnityEngine.Texture2D (engine not available here): a texture held as pixels in
// memory (row 0 at the bottom, as in Unity): Get/SetPixel, Apply, ReadPixels (reads the screen,
// where nothing is drawn: black), EncodeToPNG (a real PNG). A placeholder loaded for blank art has
// no pixels (0 x 0).
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class Texture2D : Texture
    {
        private TextureFormat m_Format = TextureFormat.RGBA32;
        private Color[] m_Pixels = new Color[0];

        public Texture2D() { }

        /// <summary>
        /// The mipmap argument is ignored, so only one level of pixels is kept. In Unity, passing
        /// true allocates a full mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Format = format;
            m_Pixels = new Color[m_Width * m_Height];
        }

        // Coordinates outside the texture are clamped to its edge.
        private int Index(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return y * m_Width + x;
        }

        /// <summary>
        /// Out-of-range coordinates always clamp to the edge in this stub. In Unity, they clamp or
        /// repeat according to the texture's wrap mode, which defaults to repeat.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0) return new Color(0f, 0f, 0f, 0f);
            return m_Pixels[Index(x, y)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (m_Pixels.Length == 0) return;
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = Stored(color);
        }

        // A format without alpha stores opaque pixels.
        private Color Stored(Color c)
        {
            if (m_Format == TextureFormat.RGB24 || m_Format == TextureFormat.RGB565 || m_Format == TextureFormat.DXT1) c.a = 1f;
            return c;
        }

        /// <summary>
        /// Apply does nothing here, because pixels are read straight from the array. In Unity, it
        /// uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>
        /// Compress leaves the format and pixels unchanged. In Unity, it converts the texture to a
        /// compressed format.
        /// </summary>
        public void Compress(bool highQuality) { }

        // Copies a rectangle of the screen into the texture at (destX, destY). Nothing is drawn on
        // the screen, so what is read is the black it is cleared to.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    SetPixel(destX + x, destY + y, new Color(0f, 0f, 0f, 1f));
        }

        public byte[] EncodeToPNG()
        {
            bool alpha = !(m_Format == TextureFormat.RGB24 || m_Format == TextureFormat.RGB565 || m_Format == TextureFormat.DXT1);
            int channels = alpha ? 4 : 3;
            MemoryStream raw = new MemoryStream();
            for (int row = m_Height - 1; row >= 0; row--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = m_Pixels[row * m_Width + x];
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                    if (alpha) raw.WriteByte(ToByte(c.a));
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                raw.WriteTo(zs);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            PutInt(ihdr, 0, m_Width);
            PutInt(ihdr, 4, m_Height);
            ihdr[8] = 8;
            ihdr[9] = (byte)(alpha ? 6 : 2);
            WriteChunk(png, "IHDR", ihdr);
            WriteChunk(png, "IDAT", z.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static byte ToByte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

        private static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        private static uint[] s_CrcTable;

        private static uint Crc(byte[] type, byte[] data)
        {
            if (s_CrcTable == null)
            {
                uint[] t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_CrcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in type) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            foreach (byte b in data) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            PutInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            byte[] crc = new byte[4];
            PutInt(crc, 0, (int)Crc(t, data));
            s.Write(crc, 0, 4);
        }
    }
}
