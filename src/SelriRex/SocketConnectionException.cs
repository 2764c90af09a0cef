/*
 * Application exception for socket connection errors, with ready message texts for an already
 * connected socket and one still connecting; Message returns the base text unchanged.
 */
using System;

namespace SelriRex
{
    class SocketConnectionException : System.ApplicationException
    {
        public static readonly String ALREADY_CONNECTED = "Socket is already connected to remote";
        public static readonly String CONNECTING = "Socket is currently trying to connect to remote";

        public SocketConnectionException(String message)
            : base(message)
        {
        }
        public override string Message
        {
            get { return base.Message; }
        }
    }
}
