/*
 * Level settings as public fields, plus helpers that turn the '|'-separated strings into lists.
 * Integer lists come from CoreUtility.ParseStringToIntList and award lists from
 * TaskDefine.ParseTaskAwardDataFromString. No result is cached, so each call parses its string
 * again. AwardProp is a separate small holder of a type, an id and a count.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Config
{
    public class LevelConfig
    {
        public int id;  //关卡地图id,不是关卡序号
        public int level;  //地图等级,1~5
        public string levelName;
        public string description;
        public string iconName;
        public int menuId;  //菜谱ID
        public int menuDropScore;   //菜谱碎片获取的赛道得分
        public int consume;  //体力消耗数目
        public string bindProp;  //初始绑定道具
        public int trackBlockRandomDifficultyLimit;  //加载赛道的难度,用于过滤一些难度极大的赛道(难度越大,移动速度越快)
        public int segments; //赛道段的数目
        public string segmentsNotice;  //每段赛道的提示
        public string segmentsBlockId;  //每段赛道的赛道块的难度
        public string levelTargets;  //关卡目标ID(GameDefine.LevelTarget)
        public string firstPassAward;  //首次通关奖励
        public string levelAward; //通关奖励

        public LevelConfig() { }

        //获取赛道提示
        public string[] GetSegmentNotice()
        {
            // A null or empty segmentsNotice returns null before any split; otherwise "a||b"
            // yields ["a", "b"] because empty pieces are dropped.
            if (string.IsNullOrEmpty(segmentsNotice))
            {
                return null;
            }

            string[] result = segmentsNotice.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            return result;
        }

        //获取关卡目标
        public List<int> GetLevelTargets()
        {
            // Passes levelTargets straight to the parser, so empty or null input is left to
            // CoreUtility.ParseStringToIntList.
            return CoreUtility.ParseStringToIntList(levelTargets, new char[] { '|' });
        }

        //获取赛道块难度
        public List<int> GetBlockDifficultyList()
        {
            // Reads segmentsBlockId, the same string GetTrackBlock reads; unlike GetTrackBlock it
            // does not return null early for an empty string.
            return CoreUtility.ParseStringToIntList(segmentsBlockId, new char[] { '|' });
        }

        //获取首次通关奖励
        public List<TaskDefine.TaskAwardData> GetFirstPassAward()
        {
            return TaskDefine.ParseTaskAwardDataFromString(firstPassAward);
        }


        //获取通关奖励
        public List<TaskDefine.TaskAwardData> GetLevelAward()
        {
            return TaskDefine.ParseTaskAwardDataFromString(levelAward);
        }

        //获取赛道块配置。赛道块为ID列表，难度较小的在前面。
        public List<int> GetTrackBlock()
        {
            // A null or empty segmentsBlockId gives null without calling the parser.
            if (string.IsNullOrEmpty(segmentsBlockId))
            {
                return null;
            }
            List<int> trackBlockList = CoreUtility.ParseStringToIntList(segmentsBlockId, new char[] { '|' }); ;
            return trackBlockList;
        }

        //是否有菜谱
        public bool HaveRecipe()
        {
            // Only a positive menuId counts; 0 or a negative id means no recipe.
            return menuId > 0 ? true : false;
        }


        /**
         *重写
         */
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Fields left out of the format, such as iconName, menuId and consume, do not appear
            // in the output.
            sb.Append(string.Format("LevelConfig<id:{0},level:{1},levelName:{2},description:{3},bindProp:{4},trackBlockRandomDifficultyLimit:{5},segments:{6},segmentsNotice:{7},segmentsBlockId:{8},levelTargets:{9},firstPassAward:{10},levelAward:{11}>"
                , id, level, levelName, description, bindProp, trackBlockRandomDifficultyLimit, segments, segmentsNotice, segmentsBlockId, levelTargets, firstPassAward, levelAward));
            return sb.ToString();
        }
    }

    public class AwardProp
    {
        public int mType;
        public int mId;
        public int mCount;

        /// <summary>
        /// Stores the three values as given, with no checks.
        /// </summary>
        public AwardProp(int type, int id, int count)
        {
            mType = type;
            mId = id;
            mCount = count;
        }
    }
}
