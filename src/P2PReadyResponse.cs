/*
 * Passes readiness to the PvP network layer, with a zero result counted as success.
 */
using SelriRex;

public class P2PReadyResponse : Response
{
	public P2PReadyResponse()
	{

	}

    public override void Deserialize(DataStream reader)
    {
        base.Deserialize(reader);

        Log.Error("pvp ready response, result = {0}", mResult);
        TSingleton<PVPManager>.Instance.network.OnPVPReadyResponse(mResult == 0);
	}
}
