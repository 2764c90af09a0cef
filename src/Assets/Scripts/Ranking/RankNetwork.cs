using System;
using System.Collections.Generic;
using LitJson;

namespace Assets.Scripts.Ranking
{
    /// <summary>
    /// The leaderboard calls of the HTTP game API. ranks/view answers
    /// {"status":"1","refresh":seconds,"data":[[{"uid","name","score","role","level","petid","petlevel"},...],...],
    ///  "reward":[{"type","ranking","silver","gold","hp","item":[{"id","num"}]},...]}
    /// with one board a mode, its rows best first; the boards, like a reward's "type", go in the
    /// order of BoardModes. "refresh" (seconds to the next update of the boards) and "reward" (rank
    /// rewards due to the player) may be left out.
    /// </summary>
    public class RankNetwork : TSingleton<RankNetwork>
    {
        /// <summary>
        /// Seconds until the board is asked for again when the server names no time or fails.
        /// </summary>
        private const int DefaultRefreshSeconds = 300;

        /// <summary>
        /// The modes of the boards, in the order RankRewardPanel names them.
        /// </summary>
        private static readonly MissionType[] BoardModes = { MissionType.TRADITIONAL_TYPE, MissionType.ENDLESS_TYPE, MissionType.NS_TYPE };

        /// <summary>
        /// The reply holds every mode's board; each is stored as the board of its own mode.
        /// </summary>
        public void GetRankListRequest(MissionType type)
        {
            HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.GetRankData, null, GetRankListResponse);
        }

        private void GetRankListResponse(string data)
        {
            int refresh = DefaultRefreshSeconds;
            if (data.Length != 0)
            {
                try
                {
                    JsonData jd = JsonMapper.ToObject(data);
                    if (jd["status"] + "" == "1")
                    {
                        for (int i = 0; i < BoardModes.Length; i++)
                        {
                            RankManager.Instance.SetRankList(BoardModes[i], ReadRankList(jd["data"][i], BoardModes[i]));
                        }
                        if (jd.ContainsKey("refresh"))
                        {
                            refresh = int.Parse(jd["refresh"].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message);
                }
            }

            if (RankListPanel.Instance != null)
            {
                RankListPanel.Instance.UpdateRankListRefreshLeftTime(refresh);
                RankListPanel.Instance.GetUpdateRankListResponse();
            }
        }

        /// <summary>
        /// The rows in the server's order, ranked from 1, after the current player's own row.
        /// </summary>
        private List<RankInfo> ReadRankList(JsonData rows, MissionType type)
        {
            List<RankInfo> list = new List<RankInfo>();
            ulong uid = GameCenterSDK.Instance.UserID;
            RankPlayerInfo self = new RankPlayerInfo();
            self.uin = uid;

            for (int i = 0; i < rows.Count; i++)
            {
                JsonData row = rows[i];
                RankInfo rankInfo = new RankInfo();
                rankInfo.type = type;
                rankInfo.rank = i + 1;
                rankInfo.info = new RankPlayerInfo();
                rankInfo.info.uin = ulong.Parse(row["uid"].ToString());
                rankInfo.info.name = row["name"].ToString();
                rankInfo.info.scroe = int.Parse(row["score"].ToString());
                rankInfo.info.roleId = int.Parse(row["role"].ToString());
                rankInfo.info.level = int.Parse(row["level"].ToString());
                rankInfo.info.petid = int.Parse(row["petid"].ToString());
                rankInfo.info.petlevel = int.Parse(row["petlevel"].ToString());
                rankInfo.info.rank = rankInfo.rank;
                list.Add(rankInfo);

                if (rankInfo.info.uin == uid && self.rank == 0)
                {
                    self.name = rankInfo.info.name;
                    self.scroe = rankInfo.info.scroe;
                    self.roleId = rankInfo.info.roleId;
                    self.level = rankInfo.info.level;
                    self.petid = rankInfo.info.petid;
                    self.petlevel = rankInfo.info.petlevel;
                    self.rank = rankInfo.rank;
                }
            }

            self.curPlayer = true;
            RankInfo selfInfo = new RankInfo();
            selfInfo.type = type;
            selfInfo.rank = self.rank;
            selfInfo.info = self;
            list.Insert(0, selfInfo);
            return list;
        }

        /// <summary>
        /// Uploads a score of the current player; the server keeps the best.
        /// </summary>
        public void UpdateRankScoreRequest(int score)
        {
            HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.UpdateRankData, score);
        }

        /// <summary>
        /// Asks ranks/view for the rank rewards due to the player.
        /// </summary>
        public void LoginCheckRankRewardRequest()
        {
            HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.GetRankData, null, LoginCheckRankRewardResponse);
        }

        private void LoginCheckRankRewardResponse(string data)
        {
            if (data.Length == 0) return;

            List<LoginCheckRankRewardResponse> rewards = new List<LoginCheckRankRewardResponse>();
            try
            {
                JsonData jd = JsonMapper.ToObject(data);
                if (jd["status"] + "" != "1" || !jd.ContainsKey("reward")) return;

                JsonData list = jd["reward"];
                for (int i = 0; i < list.Count; i++)
                {
                    JsonData map = list[i];
                    LoginCheckRankRewardResponse reward = new LoginCheckRankRewardResponse();
                    reward.mission_type = (MissionType)int.Parse(map["type"].ToString());
                    reward.ranking = int.Parse(map["ranking"].ToString());
                    reward.silver = int.Parse(map["silver"].ToString());
                    reward.gold = int.Parse(map["gold"].ToString());
                    reward.hp = int.Parse(map["hp"].ToString());
                    JsonData items = map["item"];
                    for (int j = 0; j < items.Count; j++)
                    {
                        global::Item item = new global::Item();
                        item.id = int.Parse(items[j]["id"].ToString());
                        item.num = int.Parse(items[j]["num"].ToString());
                        reward.item.Add(item);
                    }
                    rewards.Add(reward);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
                return;
            }

            RankRewardManager.Instance.LoginCheckRankRewardResponse(rewards);
        }
    }
}
