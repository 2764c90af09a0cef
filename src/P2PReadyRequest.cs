/*
 * Tells the server the local player is ready. It has no body beyond the base header, and the
 * answer comes back as P2PReadyResponse.
 */
using SelriRex;

public class P2PReadyRequest : Request
{
	public P2PReadyRequest()
	{

	}

    protected override void SetServerInstance()
    {
        mDestServerInstance = 0xffff;
    }

    protected override void SetProtocol()
    {
        mProtocol = NetProtocols.Protocol_CommMsg;
    }

    protected override void SetMessageId()
    {
        mMessageId = NetProtocols.MSG_REQ_P2P_READY;
    }

    public override void Serialize(DataStream writer)
    {
        base.Serialize(writer);
    }
}
