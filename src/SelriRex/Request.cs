using System;

using Protocol = System.Byte;

namespace SelriRex
{
    /// <summary>
    /// An outgoing message. The subclass's SetProtocol, SetServerInstance and SetMessageId run when
    /// it is constructed; Serialize writes the CommMsg header (see MessageHeader) and the subclass
    /// writes its body after it.
    /// </summary>
    public abstract class Request : SendOutBehaviour, IMessageData
    {
        public Protocol mProtocol;
        public int mDestServerInstance;
        public uint mMessageId;

        protected Request()
        {
            SetProtocol();
            SetServerInstance();
            SetMessageId();
        }

        public Protocol Protocol
        {
            get { return mProtocol; }
        }

        public virtual void Serialize(DataStream writer)
        {
            writer.WriteByte(mProtocol);
            writer.WriteInt32((uint)mDestServerInstance);
            writer.WriteInt32(0);       // source server instance: the client is none
            writer.WriteInt32(0);       // result: only responses carry one
            for (int i = 0; i < MessageHeader.ReservedSize; i++)
            {
                writer.WriteByte(0);
            }
            writer.WriteInt32(mMessageId);
        }

        protected override Message CreateMessage()
        {
            return new Message(this);
        }

        /// <summary>
        /// Without a connector the request is dropped.
        /// </summary>
        public void Send(SocketConnector connector)
        {
            if (connector == null)
            {
                Log.Error("no connector, message {0} not sent", mMessageId);
                return;
            }
            connector.Send(CreateMessage());
        }
    }
}
