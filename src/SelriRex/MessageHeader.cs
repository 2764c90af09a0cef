namespace SelriRex
{
    /// <summary>
    /// The bytes in front of a message body, as Message.Deserialize finds the message id:
    ///   CommMsg (0x01): protocol, Int32 destination server instance, Int32 source server instance,
    ///                   Int32 result, 8 reserved bytes (0), Int32 message id; 25 bytes.
    ///   P2P (0x02):     protocol, count, Int64 uin, Int32 cid, Int32 eid, Int32 num, Int32 message id;
    ///                   26 bytes (the P2P messages read and write it themselves).
    ///   Redir (0xFF):   protocol only.
    /// </summary>
    internal static class MessageHeader
    {
        public const byte CommMsg = 0x01;
        public const byte P2P = 0x02;
        public const byte Redir = 0xFF;

        public const int ReservedSize = 8;
        public const int P2PRouteSize = 21;
    }
}
