/*
 * Asks the server to match players for a P2P race, with a small body after the base header.
 */
using SelriRex;

public class MatchRequest : Request
{
	public MatchRequest()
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
        mMessageId = NetProtocols.MSG_REQ_P2P_MATCH;
    }

    public override void Serialize(DataStream writer)
    {
        base.Serialize(writer);
        writer.WriteInt32((uint)GameCenterSDK.Instance.AppId);
        writer.WriteByte(4);
        // RoomId is sent zero-based; for example, RoomId 1 is written as 0.
        writer.WriteByte((byte)(TSingleton<PVPManager>.Instance.RoomId - 1));
    }
}
