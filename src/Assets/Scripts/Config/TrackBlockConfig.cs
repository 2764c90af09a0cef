/*
 * Describes one track block and any item or obstacle attached to it, with helpers that read the
 * attached data. Item positions are parsed once into a cached integer list, while the obstacle
 * position is parsed from its '|'-separated string on every call. IsMountItem and IsMountItemBlock
 * test only the numeric fields and never look at the position strings.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Config
{
    public class TrackBlockConfig
    {
        public int id;
        public string name;
        public string description;
        public int blockType;
        public int itemType;
        public int itemId;  //伴生道具ID
        public int itemNum;  //伴生道具数量
        public string itemPositionIndex;  //伴生道具的坐标信息
        public int itemBlockId; //单个赛道块的伴生障碍物
        public int itemBlockType; //单个赛道块的伴生障碍物类别
        public int fitTrackBlockType; //伴生障碍物所适配的赛道块类型          
        public string itemBlockPosition; //伴生障碍物块的坐标
        public float yOffset; //坐标偏移
        public int useView;  //使用的视图
        public int style;  //赛道块的样式ID
        public int difficultyLimit;  //单个赛道块的难度,发送清单专用

        public int preLoadAmout; //预加载数目

        /// <summary>
        /// Filled by the first GetPositionIndexList call and never refreshed, so later edits to
        /// itemPositionIndex are ignored.
        /// </summary>
        private List<int> positionIndexList; //条道块的位置信息

        public TrackBlockConfig() { }


        public List<int> GetPositionIndexList()
        {
            if (positionIndexList != null)
            {
                return positionIndexList;
            }

            // The list is created before parsing, so a null or empty itemPositionIndex yields a
            // cached empty list, not null. The same instance is returned each time, so a caller
            // that modifies it changes what later callers see.
            positionIndexList = new List<int>();

            List<int> seriesPositions = null;
            if (!string.IsNullOrEmpty(itemPositionIndex))
            {
                seriesPositions = CoreUtility.ParseStringToIntList(itemPositionIndex, new char[] { '|' });
            }
            if (seriesPositions != null && seriesPositions.Count > 0)
            {
                positionIndexList.AddRange(seriesPositions);
            }
            return positionIndexList;
        }


        /**
         *重写
         */
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("TrackBlockConfig<id:{0},name:{1},description:{2},blockType:{3},useView:{4},style:{5},difficultyLimit:{6}>",
                id, name, description, blockType, useView, style, difficultyLimit));
            return sb.ToString();
        }

        /*
        *是否挂载道具
        */
        public bool IsMountItem()
        {
            // Needs a nonzero itemId or itemType and a positive itemNum: itemType 2, itemId 0,
            // itemNum 3 gives true, while itemNum 0 gives false whatever the ids.
            if (itemId != 0 || itemType != 0)
            {
                if (itemNum > 0)
                {
                    return true;
                }
            }
            return false;
        }

        //是否带障碍物
        public bool IsMountItemBlock()
        {
            // No count is checked here; a nonzero itemBlockId or a nonzero itemBlockType is
            // enough.
            if (itemBlockId != 0 || itemBlockType != 0)
            {
                return true;
            }

            return false;
        }

        //得到障碍物坐标信息
        public Vector3 GetItemBlockPosition()
        {
            Vector3 position = Vector3.zero;
            bool success = false;
            if (!string.IsNullOrEmpty(itemBlockPosition))
            {
                // Expects exactly three '|'-separated numbers read with the invariant culture, so
                // "1.5|0|-2" gives (1.5, 0, -2) on any device locale.
                string[] itemBlockPositionArray = itemBlockPosition.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (itemBlockPositionArray != null && itemBlockPositionArray.Length == 3)
                {
                    success = true;
                    position.x = float.Parse(itemBlockPositionArray[0], CultureInfo.InvariantCulture);
                    position.y = float.Parse(itemBlockPositionArray[1], CultureInfo.InvariantCulture);
                    position.z = float.Parse(itemBlockPositionArray[2], CultureInfo.InvariantCulture);
                }
            }

            // A missing string or a wrong number of parts logs an error with the block id and
            // returns Vector3.zero; a non-numeric part makes float.Parse throw instead.
            if (!success)
            {
                Log.Error("GetItemBlockPosiiton Failed,TrackBlockId:" + id);
            }

            return position;
        }
    }
}
