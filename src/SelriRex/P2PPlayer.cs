using System;

namespace SelriRex
{
    /// <summary>
    /// One racer of a PvP match: the ids the match server routes by (UID, CID, EID), what is shown
    /// of them and how far they got. Sorting puts finishers first, the fastest first, then the
    /// others by distance, the farthest first.
    /// </summary>
    public class P2PPlayer : IComparable<P2PPlayer>
    {
        public ulong UID { get; set; }
        public uint CID { get; set; }
        public uint EID { get; set; }

        public string NickName { get; set; }
        public int AvatarID { get; set; }
        public int RoleLevel { get; set; }

        // computer players only: how often they fail and use props
        public int ErrorRate { get; set; }
        public int UsePropRate { get; set; }

        public bool Offline { get; set; }
        public bool IsFinish { get; set; }
        public float FinshTime { get; set; }
        public float Distance { get; set; }

        public P2PPlayer(ulong uid, uint cid, uint eid)
        {
            UID = uid;
            CID = cid;
            EID = eid;
        }

        public int CompareTo(P2PPlayer other)
        {
            if (IsFinish != other.IsFinish)
            {
                return IsFinish ? -1 : 1;
            }
            if (IsFinish)
            {
                return FinshTime.CompareTo(other.FinshTime);
            }
            return other.Distance.CompareTo(Distance);
        }
    }
}
