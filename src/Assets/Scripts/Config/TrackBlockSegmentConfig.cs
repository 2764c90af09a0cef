/*
 * Describes a track segment by an ordered '|'-separated list of block types, which
 * GetBlockTypeOfTrackBlockSegment parses.
 */
using System.Collections.Generic;
using System.Text;

namespace Assets.Scripts.Config
{
    public class TrackBlockSegmentConfig
    {
        public int id; //赛道段ID
        public string name;
        public string description;
        public string trackBlockTypes;  //组成赛道段的赛道块的类型(按顺序)

        public TrackBlockSegmentConfig() { }


        public List<int> GetBlockTypeOfTrackBlockSegment()
        {
            // A null or empty trackBlockTypes returns null; otherwise each call builds a new list
            // holding the parsed values in order, so callers may change it.
            if (string.IsNullOrEmpty(trackBlockTypes))
            {
                return null;
            }
            List<int> seriesIds = new List<int>();
            seriesIds.AddRange(CoreUtility.ParseStringToIntList(trackBlockTypes, new char[] { '|' }));
            return seriesIds;
        }

        /**
         *重写
         */
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("TrackBlockSegmentConfig<id:{0},name:{1},description:{2},trackBlockTypes:{3}>",
                id, name, description, trackBlockTypes));
            return sb.ToString();
        }
    }
}
