/*
 * Holds a difficulty entry: its chosen segment ids, the difficulties allowed just before it, and a
 * loop flag. Both list getters parse their '|'-separated string once and then return the cached
 * list.
 */
using System.Collections.Generic;
using System.Text;

namespace Assets.Scripts.Config
{
    public class TrackBlockSegmentDifficultyConfig
    {
        public int id; //ID
        public int difficulty; //难度
        public string description;
        public string trackBlockSegment;  //选定的赛道段
        public int randomTimes;  //随机测试的次数
        public string preDifficulty; //允许该赛道块紧跟的上个赛道块的难度
        public int environmentType;  //场景类型
        public int loopMark;  //循环赛道标识

        private List<int> cacheTrackBlockSegmentList;  //为了降低创建字符串和列表的开销而缓存的赛道块列表
        private List<int> cachePreDifficultyList;

        public TrackBlockSegmentDifficultyConfig() { }

        //获取选定的赛道块列表
        public List<int> GetTrackBlockSegment()
        {
            // The empty check comes before the cache check, so clearing trackBlockSegment makes
            // this return null even after a list was cached.
            if (string.IsNullOrEmpty(trackBlockSegment))
            {
                return null;
            }
            if (cacheTrackBlockSegmentList != null)
            {
                return cacheTrackBlockSegmentList;
            }
            // The cache is made before parsing, so a string the parser turns into nothing gives a
            // cached empty list. The cached instance itself is returned, so a caller's changes
            // persist.
            cacheTrackBlockSegmentList = new List<int>();
            List<int> list = new List<int>();
            list = CoreUtility.ParseStringToIntList(trackBlockSegment, new char[] { '|' });
            if (list != null && list.Count > 0)
            {
                cacheTrackBlockSegmentList.AddRange(list);
            }
            return cacheTrackBlockSegmentList;
        }

        //获取允许紧跟的总块的难度
        public List<int> GetPreDifficultyList()
        {
            // Same null-then-cache order as GetTrackBlockSegment, applied to preDifficulty.
            if (string.IsNullOrEmpty(preDifficulty))
            {
                return null;
            }
            if (cachePreDifficultyList != null)
            {
                return cachePreDifficultyList;
            }

            cachePreDifficultyList = new List<int>();
            List<int> list = CoreUtility.ParseStringToIntList(preDifficulty, new char[] { '|' });
            if (list != null && list.Count > 0)
            {
                cachePreDifficultyList.AddRange(list);
            }
            return cachePreDifficultyList;
        }


        //是否是循环赛道
        public bool IsLoopDifficulty()
        {
            // Only loopMark 1 counts as looping; 0, 2 or -1 do not.
            return loopMark == 1 ? true : false;
        }


        /**
         *重写
         */
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("TrackBlockSegmentDifficultyConfig<id:{0},difficulty:{1},description:{2},trackBlock:{3},randomTimes:{4},preBlockSegment:{5}>",
                id, difficulty, description, trackBlockSegment, randomTimes, preDifficulty));
            return sb.ToString();
        }
    }
}
