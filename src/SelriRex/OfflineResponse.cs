/*
 * Reads the UID of a player reported offline, which follows the base header, and passes it to the
 * PvP network layer.
 */
namespace SelriRex
{
    public class OfflineResponse : Response
    {
        public OfflineResponse()
        {

        }

        public override void Deserialize(DataStream reader)
        {
            base.Deserialize(reader);
            ulong uin = reader.ReadInt64();
            TSingleton<PVPManager>.Instance.network.OnPVPOfflineResponse(uin);
            Log.Error("pvp player offline, uid = {0}", uin);
        }
    }
}
