using System;
using System.IO;
using System.Net.Sockets;

namespace SelriRex
{
    /// <summary>
    /// One TCP connection to host:port. On the wire each message follows a 4-byte big-endian count
    /// of its bytes. Connecting either waits for the connection or goes on in the background.
    /// Received bytes are only taken when Receive is called, so messages reach the game on the
    /// thread that calls it. A null setting keeps the system's socket options.
    /// </summary>
    public class NetSocket
    {
        private const int LengthSize = 4;
        private const int DefaultRecvBufSize = 8192;

        private string mHost;
        private int mPort;
        private NetSocketSetting mSetting;

        private TcpClient mClient = null;
        private System.Threading.Tasks.Task mConnecting = null;
        private byte[] mRecvBuffer;
        private int mRecvCount = 0;

        public NetSocket(string host, int port, NetSocketSetting setting)
        {
            mHost = host;
            mPort = port;
            mSetting = setting;
            mRecvBuffer = new byte[setting != null && setting.mRecvBufSize > 0 ? setting.mRecvBufSize : DefaultRecvBufSize];
        }

        internal bool IsConnecting
        {
            get { return mConnecting != null && !mConnecting.IsCompleted; }
        }

        internal bool IsConnected
        {
            get
            {
                CheckConnecting();
                return mClient != null && !IsConnecting && mClient.Connected;
            }
        }

        internal void Connect(bool async)
        {
            mRecvCount = 0;
            mClient = new TcpClient();
            if (mSetting != null)
            {
                mClient.SendTimeout = mSetting.mSendTimeOut;
                mClient.ReceiveTimeout = mSetting.mRecvTimeOut;
                mClient.NoDelay = mSetting.mIsNoDelay;
                mClient.ReceiveBufferSize = mSetting.mRecvBufSize;
                mClient.SendBufferSize = mSetting.mSendBufSize;
            }

            if (async)
            {
                mConnecting = mClient.ConnectAsync(mHost, mPort);
                return;
            }
            try
            {
                mClient.Connect(mHost, mPort);
            }
            catch (SocketException e)
            {
                Log.Error("connect to {0}:{1} failed: {2}", mHost, mPort, e.Message);
                Close();
            }
        }

        internal void Close()
        {
            if (mClient != null)
            {
                mClient.Close();
            }
            mClient = null;
            mConnecting = null;
            mRecvCount = 0;
        }

        /// <summary>
        /// Sends the message bytes after their count; on an error the connection is closed.
        /// </summary>
        internal void Send(byte[] message)
        {
            byte[] frame = new byte[LengthSize + message.Length];
            for (int i = 0; i < LengthSize; i++)
            {
                frame[i] = (byte)(message.Length >> (8 * (LengthSize - 1 - i)));
            }
            Buffer.BlockCopy(message, 0, frame, LengthSize, message.Length);
            try
            {
                mClient.GetStream().Write(frame, 0, frame.Length);
            }
            catch (IOException e)
            {
                Log.Error("send to {0}:{1} failed: {2}", mHost, mPort, e.Message);
                Close();
            }
        }

        /// <summary>
        /// Takes what has arrived and returns the next whole message (without its count), or null
        /// when none is complete yet. A connection the server closed is closed here.
        /// </summary>
        internal byte[] Receive()
        {
            if (IsConnected)
            {
                Socket socket = mClient.Client;
                try
                {
                    int available = socket.Available;
                    if (available > 0)
                    {
                        if (mRecvCount + available > mRecvBuffer.Length)
                        {
                            Array.Resize(ref mRecvBuffer, Math.Max(mRecvBuffer.Length * 2, mRecvCount + available));
                        }
                        mRecvCount += socket.Receive(mRecvBuffer, mRecvCount, available, SocketFlags.None);
                    }
                    else if (socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0)
                    {
                        Log.Error("connection to {0}:{1} closed by the server", mHost, mPort);
                        Close();
                    }
                }
                catch (SocketException e)
                {
                    Log.Error("receive from {0}:{1} failed: {2}", mHost, mPort, e.Message);
                    Close();
                }
            }
            return TakeMessage();
        }

        private byte[] TakeMessage()
        {
            if (mRecvCount < LengthSize)
            {
                return null;
            }
            int length = 0;
            for (int i = 0; i < LengthSize; i++)
            {
                length = (length << 8) | mRecvBuffer[i];
            }
            if (mRecvCount < LengthSize + length)
            {
                return null;
            }
            byte[] message = new byte[length];
            Buffer.BlockCopy(mRecvBuffer, LengthSize, message, 0, length);
            mRecvCount -= LengthSize + length;
            Buffer.BlockCopy(mRecvBuffer, LengthSize + length, mRecvBuffer, 0, mRecvCount);
            return message;
        }

        // A background connect that failed is reported once and the connection closed.
        private void CheckConnecting()
        {
            if (mConnecting != null && mConnecting.IsCompleted)
            {
                if (mConnecting.IsFaulted)
                {
                    Log.Error("connect to {0}:{1} failed: {2}", mHost, mPort, mConnecting.Exception.GetBaseException().Message);
                    Close();
                }
                mConnecting = null;
            }
        }
    }
}
