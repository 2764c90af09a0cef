using Protocol = System.Byte;

namespace SelriRex
{
    /// <summary>
    /// The payload of a Message: a Request to send or a Response received.
    /// </summary>
    public interface IMessageData
    {
        Protocol Protocol { get; }

        void Serialize(DataStream writer);
    }
}
