/*
 * Relays the local racer's state and its recent actions to the other racers over the P2P protocol.
 * Serialize writes its own header instead of the base one. It writes a routing list of the other
 * online, unfinished players from PVPManager.playerDic, then the state fields, then each
 * ActionItem.
 */
using System;
using System.Collections.Generic;

using SelriRex;

public class P2PActionRequest : Request
{
    public uint mFinished = 0;
    public uint mPos = 0;
    public uint mMiles = 0;
    public uint mSpeed = 0;
    public List<ActionItem> mActionList = null;

	public P2PActionRequest(uint isFinish, uint pos, uint miles, uint speed, List<ActionItem> actions)
	{
        mFinished = isFinish;
        mPos = pos;
        mMiles = miles;
        // Speed is sent as an integer scaled by 100, and P2PActionResponse divides it by 100
        // again; a speed of 7 goes out as 700.
        mSpeed = speed * 100;
        mActionList = actions;
	}

    protected override void SetServerInstance()
    {

    }

    protected override void SetProtocol()
    {
        mProtocol = NetProtocols.Protocol_P2P;
    }

    protected override void SetMessageId()
    {
        mMessageId = NetProtocols.MSG_REQ_P2P_ACTION;
    }

    /// <summary>
    /// True for any player other than the local user who is neither offline nor finished; these
    /// players are the recipients.
    /// </summary>
    private static bool isOtherOnLinePlayer(P2PPlayer p)
    {
        if (p.UID != GameCenterSDK.Instance.UserID && !p.Offline && !p.IsFinish)
            return true;
        return false;
    }
    
    public override void Serialize(DataStream writer)
    {
        writer.WriteByte(mProtocol);
        writer.WriteByte(1);
        Dictionary<ulong, P2PPlayer> dicList = TSingleton<PVPManager>.Instance.playerDic;
        // The dictionary is walked twice with the same test, first to write the count byte and
        // then to write the entries, so both passes must agree.
        int count = 0;
        foreach (KeyValuePair<ulong, P2PPlayer> kv in dicList)
        {
            if (isOtherOnLinePlayer(kv.Value))
                count++;
        }

        writer.WriteByte((byte)count);

        foreach (KeyValuePair<ulong, P2PPlayer> kv in dicList)
        {
            if (isOtherOnLinePlayer(kv.Value))
            {
                P2PPlayer p = kv.Value;
                writer.WriteInt64(p.UID);
                writer.WriteInt32(p.CID);
                writer.WriteInt32(p.EID);
            }
        }

        // The action count comes before the items. Each item is written as miles, speed, type, the
        // order P2PActionResponse reads. mActionList must be non-null here.
        writer.WriteInt32(0);
        writer.WriteInt32((uint)mMessageId);
        writer.WriteInt32(mFinished);
        writer.WriteInt32(mPos);
        writer.WriteInt32(mMiles);
        writer.WriteInt32(mSpeed);
        writer.WriteInt32((uint)mActionList.Count);
        for (int i = 0; i < mActionList.Count; i++)
        {
            writer.WriteInt32((uint)mActionList[i].miles);
            writer.WriteInt32((uint)mActionList[i].speed);
            writer.WriteInt32((uint)mActionList[i].type);
        }
    }
}
