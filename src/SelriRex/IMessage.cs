using Protocol = System.Byte;

namespace SelriRex
{
    /// <summary>
    /// A message as it goes over the socket: its protocol, its payload and its bytes.
    /// </summary>
    public interface IMessage
    {
        Protocol GetProtocol();
        IMessageData GetMessageData();
        byte[] Serialize();
    }
}
