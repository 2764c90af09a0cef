namespace SelriRex
{
    /// <summary>
    /// Receives each message the socket hands to MessageDispatcher.
    /// </summary>
    public delegate void MessageHandler(Message msg);
}
