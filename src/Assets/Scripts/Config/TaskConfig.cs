/*
 * Task settings whose goal and limit strings are parsed lazily into TaskDefine records and cached
 * on the instance. Goals and limits share one format: items separated by '|', each item wrapped in
 * one character at both ends, with space-separated fields inside. GetTargetCount and IsCollect
 * both read through GetTaskGoalList, so whichever runs first fills the goal cache. The caches are
 * filled once, so changing taskGoalType or taskGoalLimit after a first read has no effect.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Config
{
    public class TaskConfig
    {
        public int id;
        public string name;
        public string description;
        public int taskLevel;
        public int taskType;
        public string taskGoalType;   //任务目标,每项4个字段
        public string taskGoalLimit;  //任务限制,每项3个字段
        public string taskAward;      //任务奖励

        /// <summary>
        /// Null until the first successful parse; while taskGoalType is null or empty it stays null
        /// and parsing is tried again on each call.
        /// </summary>
        private List<TaskDefine.TaskGoalData> cacheTaskGoalList;
        private List<TaskDefine.TaskLimitData> cacheTaskGoalLimitList;
        /// <summary>
        /// -1 marks the count as not yet computed; any value from 0 up is a cached result.
        /// </summary>
        private int cacheTargetCount = -1;

        public TaskConfig() { }

        //获取任务目标
        public List<TaskDefine.TaskGoalData> GetTaskGoalList()
        {
            if (cacheTaskGoalList == null && !string.IsNullOrEmpty(taskGoalType))
            {
                cacheTaskGoalList = new List<TaskDefine.TaskGoalData>();
                string[] goalItems = taskGoalType.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string goalItem in goalItems)
                {
                    if (string.IsNullOrEmpty(goalItem))
                    {
                        continue;
                    }
                    //去掉首尾字符
                    string content = goalItem.Substring(1, goalItem.Length - 2);
                    // Fields are split on spaces with empty pieces dropped, so double spaces do no
                    // harm. Example: "{2 1 305 10}" becomes goalType 2, isItemTypeId true, id 305,
                    // num 10.
                    string[] fields = content.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                    // An item with other than four fields is skipped without notice; an item
                    // shorter than two characters makes Substring throw, and a non-numeric field
                    // makes int.Parse throw.
                    if (fields.Length == 4)
                    {
                        TaskDefine.TaskGoalData goal = new TaskDefine.TaskGoalData();
                        goal.goalType = (TaskDefine.TaskGoalType)int.Parse(fields[0]);
                        // Only the value 1 sets isItemTypeId; 0, 2 or any other number leaves it
                        // false.
                        goal.isItemTypeId = int.Parse(fields[1]) == 1;
                        goal.id = int.Parse(fields[2]);
                        goal.num = int.Parse(fields[3]);
                        cacheTaskGoalList.Add(goal);
                    }
                }
            }
            return cacheTaskGoalList;
        }

        //获取任务限制
        public List<TaskDefine.TaskLimitData> GetTaskGoalLimitList()
        {
            if (cacheTaskGoalLimitList == null && !string.IsNullOrEmpty(taskGoalLimit))
            {
                cacheTaskGoalLimitList = new List<TaskDefine.TaskLimitData>();
                string[] limitItems = taskGoalLimit.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string limitItem in limitItems)
                {
                    if (string.IsNullOrEmpty(limitItem))
                    {
                        continue;
                    }
                    //去掉首尾字符
                    string content = limitItem.Substring(1, limitItem.Length - 2);
                    string[] fields = content.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                    // Limits need exactly three fields, limitType, id and num: "{1 20 3}" gives
                    // type 1, id 20, num 3, and other field counts are skipped.
                    if (fields.Length == 3)
                    {
                        TaskDefine.TaskLimitData limit = new TaskDefine.TaskLimitData();
                        limit.limitType = (TaskDefine.TaskLimitType)int.Parse(fields[0]);
                        limit.id = int.Parse(fields[1]);
                        limit.num = int.Parse(fields[2]);
                        cacheTaskGoalLimitList.Add(limit);
                    }
                }
            }
            return cacheTaskGoalLimitList;
        }

        //获取任务奖励
        public List<TaskDefine.TaskAwardData> GetTaskAwardList()
        {
            return TaskDefine.ParseTaskAwardDataFromString(taskAward);
        }

        //目标总数
        public int GetTargetCount()
        {
            // Computed once: goals with num 5 and 3 give 8, and a task with no goals caches 0.
            if (cacheTargetCount == -1)
            {
                cacheTargetCount = 0;
                List<TaskDefine.TaskGoalData> goals = GetTaskGoalList();
                if (goals != null)
                {
                    foreach (TaskDefine.TaskGoalData goal in goals)
                    {
                        if (goal.num != 0)
                        {
                            cacheTargetCount += goal.num;
                        }
                    }
                }
            }
            return cacheTargetCount;
        }

        //是否是收集类任务
        public bool IsCollect()
        {
            List<TaskDefine.TaskGoalData> goals = GetTaskGoalList();
            if (goals != null)
            {
                foreach (TaskDefine.TaskGoalData goal in goals)
                {
                    // Returns on the first goal whose type is Collect or Purchase; with no goals
                    // the answer is false.
                    if (goal.goalType == TaskDefine.TaskGoalType.Collect || goal.goalType == TaskDefine.TaskGoalType.Purchase)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
