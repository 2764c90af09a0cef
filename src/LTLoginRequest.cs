/*
 * Login message sent to the redirected server, carrying the user ID and the token from the server
 * status check; its response leads on to matchmaking.
 */
using SelriRex;

public class LTLoginRequest : Request
{
    public ulong mUserId;
    public string mToken;

	public LTLoginRequest(ulong id, string token)
	{
		mUserId = id;
		mToken = token;
    }


    protected override void SetServerInstance()
    {
        mDestServerInstance = 0xffff;
    }

    protected override void SetMessageId()
    {
        mMessageId = NetProtocols.MSG_REQ_LOGIN;
    }

    public override void Serialize(DataStream writer)
    {
        base.Serialize(writer);
        // The body follows the base header: the 64-bit user ID, then the token.
        writer.WriteInt64(mUserId);
        writer.WriteString16(mToken);
    }

    protected override void SetProtocol()
    {
        mProtocol = (byte)NetProtocols.Protocol_CommMsg;
    }
}
