/*
 * Holds a TcpClient together with any caller object, both public and assigned by the constructor,
 * so they can be passed as one value.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net.Sockets;

using Object = System.Object;
using Stream = System.IO.Stream;

namespace SelriRex
{
    public sealed class SocketAsyncState
    {
        public TcpClient mTcpClient;

        public Object mUserdata;

        public SocketAsyncState(TcpClient client, Object data)
        {
            mTcpClient = client;
            mUserdata = data;
        }
    }
}
