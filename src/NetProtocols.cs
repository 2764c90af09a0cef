/// <summary>
/// Protocol bytes and message ids that the request classes put in their headers. P2PMgr uses the
/// same values to map incoming messages to response types.
/// </summary>
public class NetProtocols
{
    public NetProtocols()
    {

    }

    public static readonly byte Protocol_Redir = 255;
    public static readonly byte Protocol_CommMsg = 1;
    public static readonly byte Protocol_P2P = 2;

    public static readonly uint MSG_REQ_LOGIN = 2;
    public static readonly uint MSG_REP_LOGIN = 3;
    public static readonly uint MSG_RSP_P2P_OFF = 10;
    public static readonly uint MSG_REQ_P2P_MATCH = 16;
    public static readonly uint MSG_RSP_P2P_MATCH = 17;
    public static readonly uint MSG_REQ_P2P_READY = 18;
    public static readonly uint MSG_RSP_P2P_READY = 19;
    public static readonly uint MSG_REQ_P2P_ACTION = 0x10001;
}
