/*
 * Parses an incoming P2P action message into a PVPTransDataNotify and hands it to
 * PVPManager.UpdateData.
 */
using SelriRex;

public class P2PActionResponse : Response
{
	public P2PActionResponse()
	{
	}

    public override void Deserialize(DataStream reader)
    {
        mProtocol = reader.ReadByte();
        int count = reader.ReadByte();
        
        PVPTransDataNotify notify = new PVPTransDataNotify();

        // One routing entry is read: its UID is stored as notify.uin and the two ids after it are
        // skipped.
        notify.uin = reader.ReadInt64();
        reader.ReadInt32();
        reader.ReadInt32();
        uint num = reader.ReadInt32();
        mMessageId = reader.ReadInt32();
        notify.result = (int)reader.ReadInt32();
        notify.pos = (int)reader.ReadInt32();
        notify.miles = (int)reader.ReadInt32();
        notify.speed = (float)reader.ReadInt32();
        // Undoes the 100x scaling from P2PActionRequest, so 700 becomes 7.0.
        notify.speed /= 100;
        uint val = reader.ReadInt32();
        for (int j = 0; j < (long)val; j++)
        {
            ActionItem item = new ActionItem();
            item.miles = (float)reader.ReadInt32();
            item.speed = (float)reader.ReadInt32();
            item.type = (int)reader.ReadInt32();
            notify.actionlist.Add(item);
        }
       
        TSingleton<PVPManager>.Instance.UpdateData(notify);
    }
}
