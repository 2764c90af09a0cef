/*
 * On a zero result, login counts as successful and a MatchRequest is sent at once through P2PMgr.
 */
using SelriRex;

public class LTLoginResponse : Response
{
    public LTLoginResponse()
    {

    }


    public override void Deserialize(DataStream reader)
    {
        base.Deserialize(reader);

        if (mResult == 0)
        {
            P2PMgr.Instance.Send(new MatchRequest());
        }
    } 
}
