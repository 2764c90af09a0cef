using System.Collections.Generic;
using SelriRex;
using Xunit;

namespace Game.Tests
{
    // A rival's run state travels as the game's P2PActionRequest and is read by its P2PActionResponse.
    [Collection("game")]
    public class PvpMessageTests
    {
        [Fact]
        public void A_relayed_action_request_is_read_back_into_the_rivals_state()
        {
            var pvp = TSingleton<PVPManager>.Instance;
            var rival = new P2PPlayer(20002, 7, 9);
            pvp.playerDic.Add(rival.UID, rival);
            try
            {
                var actions = new List<ActionItem> { new ActionItem { miles = 120, speed = 8, type = 3 } };
                var written = new DataStream(true);
                new P2PActionRequest(1, 2, 345, 7, actions).Serialize(written);
                byte[] request = written.ToByteArray();

                // The match server hands it on with the sender's ids in place of the target list
                // (proto, 1, count, count x (uid, cid, eid), 0 | message id, body).
                int body = 3 + request[2] * 16 + 4;
                var relayed = new DataStream(true);
                relayed.WriteByte(request[0]);
                relayed.WriteByte(1);
                relayed.WriteInt64(rival.UID);
                relayed.WriteInt32(rival.CID);
                relayed.WriteInt32(rival.EID);
                relayed.WriteInt32(0);
                byte[] head = relayed.ToByteArray();
                byte[] message = new byte[head.Length + request.Length - body];
                head.CopyTo(message, 0);
                System.Array.Copy(request, body, message, head.Length, request.Length - body);

                var response = new P2PActionResponse();
                response.Deserialize(new DataStream(message, 0, message.Length, true));

                Assert.Equal(345f, rival.Distance);
                Assert.True(rival.IsFinish);
            }
            finally
            {
                pvp.playerDic.Remove(rival.UID);
            }
        }
    }
}
