/*
 * Reads and writes the header in front of an incoming message body, with the layout chosen by the
 * first byte: Redir carries nothing more, CommMsg carries instance ids, a result and reserved
 * bytes, and any other protocol skips a P2P route. Subclasses read or write their body after these
 * methods.
 */
using System;
using System.IO;

using Protocol = System.Byte;

namespace SelriRex
{
    /// <summary>
    /// An incoming message. Deserialize reads the header of its protocol (see MessageHeader) and
    /// the subclass reads its body after it; Serialize writes the same header.
    /// </summary>
    public abstract class Response : IMessageData
    {
        public Protocol mProtocol;
        public uint mMessageId;
        public int mResult;

        public Protocol Protocol
        {
            get { return mProtocol; }
        }

        public virtual void Deserialize(DataStream reader)
        {
            mProtocol = reader.ReadByte();
            if (mProtocol == MessageHeader.Redir)
            {
                return;
            }
            if (mProtocol == MessageHeader.CommMsg)
            {
                reader.ReadInt32();     // destination server instance
                reader.ReadInt32();     // source server instance
                mResult = (int)reader.ReadInt32();
                reader.Seek(MessageHeader.ReservedSize, SeekOrigin.Current);
            }
            else
            {
                // Any protocol other than Redir and CommMsg lands here, so its 21 route bytes are
                // skipped. The id then sits at offset 22, which makes the header 26 bytes in all.
                reader.Seek(MessageHeader.P2PRouteSize, SeekOrigin.Current);
            }
            mMessageId = reader.ReadInt32();
        }

        public virtual void Serialize(DataStream writer)
        {
            writer.WriteByte(mProtocol);
            if (mProtocol == MessageHeader.Redir)
            {
                return;
            }
            if (mProtocol == MessageHeader.CommMsg)
            {
                // Instance ids go out as zero, so reading the header back keeps only the protocol,
                // result and message id.
                writer.WriteInt32(0);
                writer.WriteInt32(0);
                writer.WriteInt32((uint)mResult);
                for (int i = 0; i < MessageHeader.ReservedSize; i++)
                {
                    writer.WriteByte(0);
                }
            }
            else
            {
                for (int i = 0; i < MessageHeader.P2PRouteSize; i++)
                {
                    writer.WriteByte(0);
                }
            }
            writer.WriteInt32(mMessageId);
        }
    }
}
