/*
 * Holds the host and port that the server redirects the client to; P2PMgr reconnects there and
 * logs in.
 */
namespace SelriRex
{
    public class ServerRedirResponse : Response
    {
        private string mRedirHost;
        private int mRedirPort;

        public ServerRedirResponse()
        {

        }

        public string GetRedirHost()
        {
            return mRedirHost;
        }

        public int GetRedirPort()
        {
            return mRedirPort;
        }

        public override void Deserialize(DataStream reader)
        {
            base.Deserialize(reader);
            // The port comes first as 32 bits, then the host through ReadString8, and this order
            // must match the incoming frame.
            mRedirPort = (int)reader.ReadInt32();
            mRedirHost = reader.ReadString8();
        }
    }
}
