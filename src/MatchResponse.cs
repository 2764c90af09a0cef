/*
 * Handles the server's match result. It rebuilds P2PMgr.playerList, fills in the local player from
 * saved records and starts an HTTP query for each other player. P2PMgr.QueryPlayerInfoResponse
 * counts those answers before reporting the list. A failed match reports null instead.
 */
using System;
using System.Text;

using SelriRex;
using Assets.Scripts.Record;

public class MatchResponse : Response
{
	public MatchResponse()
	{

	}

    /// <summary>
    /// Static, so the last matched room id stays readable after this response object is gone.
    /// </summary>
    private static string m_room_id = string.Empty;
    public static string RoomId
    {
        get { return m_room_id; }
    }

    public override void Deserialize(DataStream reader)
    {
        base.Deserialize(reader);
        // Late replies, after the match timeout or once PvP mode is on, are ignored and IsInMatch
        // is left as it is.
        if(TSingleton<PVPManager>.Instance.PvPMode || !P2PMgr.Instance.IsInMatch)
        {
            Log.Error("match response, size = {0}", P2PMgr.Instance.playerList.Count);
            return;
        }

        if (mResult == 0)
        {
            P2PMgr.Instance.playerList.Clear();
            // Reset so that P2PMgr counts replies afresh for this list.
            P2PMgr.Instance.curResponseIndex = 0;
            // Frame order: room id, a count byte, then UID, CID and EID for each player.
            m_room_id = reader.ReadString16();
            byte num = reader.ReadByte();
            for (int i = 0; i < num; i++)
            {
                ulong uin = reader.ReadInt64();
                uint cid = reader.ReadInt32();
                uint eid = reader.ReadInt32();
                P2PMgr.Instance.playerList.Add(new P2PPlayer(uin, cid, eid));
            }

            foreach (P2PPlayer player in P2PMgr.Instance.playerList)
            {
                if (player.UID == GameCenterSDK.Instance.UserID)
                {
                    player.NickName = PropRecord.GetString("NickName", string.Empty);
                    player.AvatarID = PropRecord.getPropCount("Avatar");
                    player.RoleLevel = PropRecord.getRoleLevel(player.AvatarID);
                }
                else
                    HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.QueryPVPPlayerInfo, player.UID, P2PMgr.Instance.QueryPlayerInfoResponse);
            }
        }
        else
        {
            TSingleton<PVPManager>.Instance.network.OnPVPConnectResponse(null);
        }
        P2PMgr.Instance.IsInMatch = false;
    }
}
