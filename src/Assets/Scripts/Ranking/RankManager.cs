using System.Collections.Generic;

namespace Assets.Scripts.Ranking
{
    /// <summary>
    /// The leaderboards the server last sent, one per mode, and the board the rank panel shows.
    /// </summary>
    public class RankManager : TSingleton<RankManager>
    {
        public MissionType currentType = MissionType.ENDLESS_TYPE;

        /// <summary>
        /// The details of the player chosen on the board.
        /// </summary>
        internal RankDetailInfo currentPlayerDetailInfo { get; set; }

        private Dictionary<MissionType, List<RankInfo>> rankLists = new Dictionary<MissionType, List<RankInfo>>();

        /// <summary>
        /// Switches the shown board and asks the server for it.
        /// </summary>
        public void OnToggleClick(MissionType type)
        {
            currentType = type;
            TSingleton<RankNetwork>.Instance.GetRankListRequest(type);
        }

        /// <summary>
        /// Null until the server has sent the current board.
        /// </summary>
        public List<RankInfo> GetCurrentRankList()
        {
            List<RankInfo> list = null;
            rankLists.TryGetValue(currentType, out list);
            return list;
        }

        /// <summary>
        /// The first row of that board showing the player uid, or null.
        /// </summary>
        public RankInfo GetRankInfo(MissionType type, ulong uid)
        {
            List<RankInfo> list = null;
            if (rankLists.TryGetValue(type, out list))
            {
                foreach (RankInfo info in list)
                {
                    if (info.info.uin == uid)
                    {
                        return info;
                    }
                }
            }
            return null;
        }

        public void SetRankList(MissionType type, List<RankInfo> list)
        {
            rankLists[type] = list;
        }
    }
}
