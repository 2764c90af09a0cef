/*
 * Plain data holder for one player's rank, time and distance.
 */
namespace SelriRex
{
    public class P2PReward
    {
        public ulong uid;
        public int rank;
        public float time;
        public float distance;
    }
}
