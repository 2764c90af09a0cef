/*
 * Pairs a callback with caller-supplied user data. Invoke passes a SocketConnector to that
 * callback together with the stored data.
 */
using System;


namespace SelriRex
{
	public sealed class ConnectCallback
	{
		public System.Action<SocketConnector, System.Object>		mCallback;			// 回调函数
		public System.Object										mUserdata;			// 用户自定义数据

		public	ConnectCallback(Action<SocketConnector, object> callback, object userdata)
		{
			mCallback = callback;
			mUserdata = userdata;
		}

		public	void Invoke(SocketConnector connector)
		{
			mCallback(connector, mUserdata);
		}
	}
}
