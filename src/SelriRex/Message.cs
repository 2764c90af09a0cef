/*
 * Wraps one message payload. Serialising writes the payload into a fresh DataStream. Deserialising
 * reads the leading protocol byte; for 0x01 and 0x02 it skips a fixed header and reads a 32-bit
 * hash, then asks ProtoManager to build the payload from the original buffer range.
 */
using System;

using SerializedStream = System.IO.MemoryStream;
using SerializedData = System.IO.BinaryReader;
using Protocol = System.Byte;

namespace SelriRex
{
    public class Message : IMessage
    {
        private IMessageData mData;

        public Message()
        {
        }

        public Message(IMessageData data)
        {
            this.mData = data;
        }

        public Protocol GetProtocol()
        {
            // Protocol 0 stands for a message without payload.
            return (mData != null) ? mData.Protocol : (Byte)0;
        }

        public IMessageData GetMessageData()
        {
            return this.mData;
        }

        public byte[] Serialize()
        {
            DataStream stream = new DataStream(true);
            if (mData != null)
            {
                mData.Serialize(stream);
            }
            return (byte[])stream.ToByteArray();
        }
        public Message Deserialize(byte[] buffer, int index, int count)
        {
            DataStream stream = new DataStream(buffer, index, count, true);
            // The stream is only used to peek at the protocol and hash, and ProtoManager receives
            // the untouched buffer, index and count; any other protocol, including 0xFF, leaves
            // the hash at 0.
            Protocol proto = stream.ReadByte();
            UInt32 hashValue = 0;
		    // adjust offset
		    if (proto != 0XFF)
			{
				if(proto == 0X01)
				{
					stream.Seek(20, System.IO.SeekOrigin.Current);
					hashValue = stream.ReadInt32();
				}
				// adjust offset
				if(proto == 0X02)
				{
					stream.Seek(21, System.IO.SeekOrigin.Current);
					hashValue = stream.ReadInt32();
				}
			}
            mData = ProtoManager.Instance.TryDeserialize(proto, hashValue, buffer, index, count);
            return this;
        }
    }
}
