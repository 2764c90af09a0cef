using System;

using UnityEngine;

namespace SelriRex
{
    /// <summary>
    /// Carries the game's connection on a GameObject: BindSocket gives it the NetSocket to use,
    /// Connect opens it (in the background when UsingAsync), Send writes a message to it, and each
    /// Update reads the messages received and hands them to MessageDispatcher on the main thread.
    /// </summary>
    public class SocketConnector : MonoBehaviour
    {
        private NetSocket mSocket = null;

        public bool UsingAsync { get; set; }

        /// <summary>
        /// A socket bound before is closed.
        /// </summary>
        public void BindSocket(NetSocket socket)
        {
            if (mSocket != null && mSocket != socket)
            {
                mSocket.Close();
            }
            mSocket = socket;
        }

        public void Connect()
        {
            if (mSocket.IsConnected)
            {
                throw new SocketConnectionException(SocketConnectionException.ALREADY_CONNECTED);
            }
            if (mSocket.IsConnecting)
            {
                throw new SocketConnectionException(SocketConnectionException.CONNECTING);
            }
            mSocket.Connect(UsingAsync);
        }

        public void Disconnect()
        {
            if (mSocket != null)
            {
                mSocket.Close();
            }
        }

        public bool IsConnected()
        {
            return mSocket != null && mSocket.IsConnected;
        }

        /// <summary>
        /// Without a connection the message is dropped.
        /// </summary>
        public void Send(Message message)
        {
            if (!IsConnected())
            {
                Log.Error("not connected, protocol {0} message not sent", message.GetProtocol());
                return;
            }
            mSocket.Send(message.Serialize());
        }

        void Update()
        {
            // A handler may bind another socket (a redirect); the next message is then read from it.
            NetSocket socket;
            byte[] buffer;
            while ((socket = mSocket) != null && (buffer = socket.Receive()) != null)
            {
                Message message = new Message().Deserialize(buffer, 0, buffer.Length);
                MessageDispatcher.Instance.Dispatch(message);
            }
        }

        void OnDestroy()
        {
            Disconnect();
        }
    }
}
