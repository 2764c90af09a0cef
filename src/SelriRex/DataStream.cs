using System;
using System.IO;
using System.Text;

namespace SelriRex
{
    /// <summary>
    /// The byte stream a message is written to and read from. Integers are in network byte order
    /// (big-endian) when the constructor's flag is true, in little-endian order otherwise. A string
    /// is its UTF-8 bytes after their count: one byte of count for String8, an Int16 for String16.
    /// </summary>
    public class DataStream
    {
        private MemoryStream mStream;
        private bool mBigEndian;

        /// <summary>
        /// An empty stream to write to.
        /// </summary>
        public DataStream(bool isBigEndian)
        {
            mStream = new MemoryStream();
            mBigEndian = isBigEndian;
        }

        /// <summary>
        /// Reads count bytes of buffer from index; positions and Seek are relative to index.
        /// </summary>
        public DataStream(byte[] buffer, int index, int count, bool isBigEndian)
        {
            mStream = new MemoryStream(buffer, index, count, false);
            mBigEndian = isBigEndian;
        }

        public void Seek(int offset, SeekOrigin origin)
        {
            mStream.Seek(offset, origin);
        }

        public byte[] ToByteArray()
        {
            return mStream.ToArray();
        }

        public byte ReadByte()
        {
            int value = mStream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)value;
        }

        public uint ReadInt32()
        {
            return (uint)ReadInteger(4);
        }

        public ulong ReadInt64()
        {
            return ReadInteger(8);
        }

        public string ReadString8()
        {
            return ReadString(ReadByte());
        }

        public string ReadString16()
        {
            return ReadString((int)ReadInteger(2));
        }

        public void WriteByte(byte value)
        {
            mStream.WriteByte(value);
        }

        public void WriteInt32(uint value)
        {
            WriteInteger(value, 4);
        }

        public void WriteInt64(ulong value)
        {
            WriteInteger(value, 8);
        }

        public void WriteString16(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            WriteInteger((ulong)bytes.Length, 2);
            mStream.Write(bytes, 0, bytes.Length);
        }

        private ulong ReadInteger(int size)
        {
            ulong value = 0;
            for (int i = 0; i < size; i++)
            {
                ulong b = ReadByte();
                value |= mBigEndian ? b << (8 * (size - 1 - i)) : b << (8 * i);
            }
            return value;
        }

        private void WriteInteger(ulong value, int size)
        {
            for (int i = 0; i < size; i++)
            {
                int shift = mBigEndian ? 8 * (size - 1 - i) : 8 * i;
                mStream.WriteByte((byte)(value >> shift));
            }
        }

        private string ReadString(int length)
        {
            byte[] bytes = new byte[length];
            if (mStream.Read(bytes, 0, length) != length)
            {
                throw new EndOfStreamException();
            }
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
