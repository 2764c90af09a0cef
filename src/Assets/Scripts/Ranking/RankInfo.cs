namespace Assets.Scripts.Ranking
{
    /// <summary>
    /// One row of a leaderboard: the board it is on, its place and the player shown. The current
    /// player's own row has info.curPlayer set and rank 0 when the player is not on the board.
    /// </summary>
    public class RankInfo
    {
        public MissionType type;
        public int rank;
        public RankPlayerInfo info;
    }
}
