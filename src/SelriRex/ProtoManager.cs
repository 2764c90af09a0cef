using System;
using System.Collections.Generic;

using Protocol = System.Byte;

namespace SelriRex
{
    /// <summary>
    /// Knows which Response class reads each (protocol, message id) pair and builds it from the
    /// received bytes. Created on first access to Instance.
    /// </summary>
    public class ProtoManager
    {
        private static ProtoManager mInstance = null;

        private Dictionary<ulong, Func<Response>> mCreators = new Dictionary<ulong, Func<Response>>();

        public static ProtoManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ProtoManager();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Registering the same pair again replaces the class.
        /// </summary>
        public void AddProtocol<T>(Protocol protocol, uint messageId) where T : Response, new()
        {
            mCreators[Key(protocol, messageId)] = () => new T();
        }

        /// <summary>
        /// Reads the message in buffer[index, index + count) with the class registered for the
        /// pair; an unregistered pair gives null.
        /// </summary>
        public IMessageData TryDeserialize(Protocol protocol, uint messageId, byte[] buffer, int index, int count)
        {
            Func<Response> create;
            if (!mCreators.TryGetValue(Key(protocol, messageId), out create))
            {
                Log.Error("unknown message, protocol = {0}, messageId = {1}", protocol, messageId);
                return null;
            }
            Response response = create();
            response.Deserialize(new DataStream(buffer, index, count, true));
            return response;
        }

        private static ulong Key(Protocol protocol, uint messageId)
        {
            return ((ulong)protocol << 32) | messageId;
        }
    }
}
