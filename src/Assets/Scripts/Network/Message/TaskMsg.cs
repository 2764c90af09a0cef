/*
 * Drives TaskManager's daily tasks: finishing, refreshing and updating the current task, and
 * pricing a refresh from the saved "TaskLeftNum" pref. RegisterCallback and the Response methods
 * have empty bodies.
 */
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;

namespace Assets.Scripts.Network.Message
{
    internal class TaskMsg : TSingleton<TaskMsg>
    {
        /// <summary>
        /// This is a cached copy. It is reloaded from TaskManager only when the current task is
        /// complete in FinishTaskRequest, and in UpdateTaskRequest.
        /// </summary>
        int TaskLeftNum = 0;
        int TaskMaxNum = 5;

        public void RegisterCallback()
        {
        }

        public void FinishTaskRequest(int taskId)
        {
            if (TSingleton<TaskManager>.Instance.GetCurrentDailyTask() != null && 
                TSingleton<TaskManager>.Instance.GetCurrentDailyTask().IsComplete)
            {
                TaskLeftNum = TSingleton<TaskManager>.Instance.GetLeftNum();
            }
            // The count goes up while it is at most 5, so it can reach 6 and then stops. For
            // example, 5 becomes 6, and 6 stays 6.
            TaskLeftNum = TaskLeftNum <= TaskMaxNum ? TaskLeftNum + 1 : TaskLeftNum;
            TSingleton<TaskManager>.Instance.SetLeftNum(TaskLeftNum);
            // The last argument is 6 minus the count. For example, a count of 2 passes 4.
            TSingleton<TaskManager>.Instance.OnFinishTask(taskId, TSingleton<TaskManager>.Instance.GetRangeTaskId(), 6 - TaskLeftNum);
        }

        public void OnFinishTaskResponse()
        {
		}

        public void RefreshTaskRequest(int taskId)
        {
            TaskInfo info = new TaskInfo();
            TSingleton<TaskManager>.Instance.SetNextDailyTask();
            Task task = TSingleton<TaskManager>.Instance.GetCurrentDailyTask();
            info.task_id = task.LocalData.id;
            TSingleton<TaskManager>.Instance.OnRefreshDailyTask(task);

            // RefreshTaskCostResquest stores TaskCost as a negative number, so adding it here
            // takes the coins away. That method has to run first.
            PropRecord.addPropCount("Coin", PlayerPrefs.GetInt("TaskCost"));
            GameCenterLogSender.Instance.sendCurrencyCostLog(3, 1, "task", 1, PlayerPrefs.GetInt("TaskCost"));
        }

        public void OnRefreshTaskResponse()
        {
        }

        public void UpdateTaskRequest()
        {

            TaskInfo info = new TaskInfo();
            Task task = TSingleton<TaskManager>.Instance.GetCurrentDailyTask();
            if (task != null)
            {
                info.task_id = task.LocalData.id;
                TaskLeftNum = TSingleton<TaskManager>.Instance.GetLeftNum();
                // Passes 6 minus the count, the same value that FinishTaskRequest passes.
                TSingleton<TaskManager>.Instance.OnUpdateTargetTask(task, TaskMaxNum + 1 - TaskLeftNum);
            }
        }

        public void RefreshTaskCostResquest()
        {
            int cost = 0;
            // For example, a pref of 2 costs 600 coins, and -600 is stored.
            cost = PlayerPrefs.GetInt("TaskLeftNum") * 300;
            PlayerPrefs.SetInt("TaskCost", -cost);
            TSingleton<TaskManager>.Instance.OnRefreshTaskCostResponse(1, cost);
        }

        public void OnRefreshTaskCostResponse()
        {
		}
    }
}
