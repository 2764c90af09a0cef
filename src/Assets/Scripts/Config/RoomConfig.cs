/*
 * Room settings on top of ConfigBase; reward_count and reward_coins are strings that Util.Split
 * turns into integer lists.
 */
using System;
using Assets.Scripts.Config;

using System.Collections.Generic;


namespace Assets.Scripts.Config
{
    public class RoomConfig : ConfigBase
    {

        public int id;
        public int reward_type;
        public string reward_count;
        public string reward_coins;
        public int hp;
        public string icon;

        public int cost_type;
        public int cost_count;

        /// <summary>
        /// Both properties call Util.Split again on every read, so their results are not cached.
        /// </summary>
        public List<int> GetRewardCountList { get { return Util.Split(this.reward_count); } }
        public List<int> GetRewardCoinList { get { return Util.Split(this.reward_coins); } }
    }
}
