/*
 * Abstract steps for an outgoing message: set protocol, server instance and message id, then
 * create the Message.
 */
using System;

using Protocol = System.Byte;

namespace SelriRex
{
    public abstract class SendOutBehaviour
    {
        protected abstract void SetProtocol();
        protected abstract void SetServerInstance();
        protected abstract void SetMessageId();
        protected abstract Message CreateMessage();
    }
}
