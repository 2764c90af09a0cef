/*
 * Groups socket options (send and receive timeouts, the no-delay flag, and receive and send buffer
 * sizes) into one object that the constructor fills.
 */
using UnityEngine;



namespace SelriRex
{
	public class NetSocketSetting
	{
		public int mSendTimeOut;
		public int mRecvTimeOut;
		public bool mIsNoDelay;
		public int mRecvBufSize;
		public int mSendBufSize;

		public NetSocketSetting(int sendTimeOut, int recvTimeOut, bool noDelay, int recvBufSize, int sendBufSize)
		{
			mSendTimeOut	= sendTimeOut;
			mRecvTimeOut	= recvTimeOut;
			mIsNoDelay		= noDelay;
			mRecvBufSize	= recvBufSize;
			mSendBufSize	= sendBufSize;
		}
	}
}
