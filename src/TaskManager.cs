/*
 * Keeps the player's one daily task and its progress. Requests go out through the TaskMsg
 * singleton, and task data passed to the On-prefixed methods is stored before TaskPanel is
 * redrawn. Progress counters, the saved task id, the left count and the last login date live in
 * PlayerPrefs: InitializeDailyTask restores them, and SetNextDailyTask clears them for a new
 * random task. IsCompeletTask both judges and accumulates progress, and task configs are served
 * only after Init.
 */
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Network.Message;
using System.Collections.Generic;
using Assets.Scripts.Record;
using Assets.Scripts.PlayerComponent._Util;

// 任务管理
class TaskManager : TSingleton<TaskManager>
{
    public const string CLASS_NAME = "TaskManager";

    // 服务器任务数据是否已经返回
    private bool isReady = false;

    // 副本任务
    private Task customsTask;

    // 日常任务
    private Task dailyTask;

    private int nextDailyTaskId = 0;

    // 剩余次数
    private int dailyTaskLeftCount = 0;

    /// <summary>
    /// Set by GetRefreshTaskCostRequest; while it is false, OnRefreshTaskCostResponse drops any
    /// cost it receives.
    /// </summary>
    private bool waitingRefreshCost = false;

    // 任务配置表ID数组
    private List<int> taskConfigIdList;

    public bool IsReady
    {
        get
        {
            return isReady;
        }
        set
        {
            if (value != isReady)
            {
                isReady = value;
            }
        }
    }

    public bool WaitingRefreshCost
    {
        get
        {
            return waitingRefreshCost;
        }
        set
        {
            if (value != waitingRefreshCost)
            {
                waitingRefreshCost = value;
            }
        }
    }

    // 任务管理器不能保存太多递归消息数据，查询交给ConfigManager(Dictionary)
    public TaskConfig GetTaskConfig(int taskId)
    {
        if (!isReady)
            return null;
        return ConfigManager.GetTaskConfig(taskId);
    }

    /// <summary>
    /// Until this runs, GetTaskConfig returns null.
    /// </summary>
    public void Init()
    {
        IsReady = true;
    }
    public void CompleteTask(int taskId)
    {
        TSingleton<TaskMsg>.Instance.FinishTaskRequest(taskId);
    }

    /// <summary>
    /// Lets InitializeDailyTask run once per manager instance; nothing in this class clears it.
    /// </summary>
    private bool isInit = false;
    public void InitializeDailyTask()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;

        int id = 0;
        // Called only for its side effects: it stores a default left count of 1 and applies the
        // new-day reset; the returned value is not used.
        GetLeftNum();
        if (EntityManager.Instance != null && EntityManager.Instance.MainPlayerID != 0)
        {
            EntityComponent component = EntityManager.Instance.GetMainPlayer().GetComponent<EntityComponent>();
            id = (int)component.GetPropertyValue("TaskID");
            // Replaces the entity value just read with the id saved under TaskId in PlayerPrefs,
            // or with a new random id when none is saved.
            id = GetTaskId();
        }
        else
        {
            Log.Error("TaskManager InitializeDailyTask Failed ,Get Player Entity Error!");
        }

        Task task = new Task();
        if (task.Init(id))
        {
            dailyTask = task;
            // Restores the progress saved by IsCompeletTask, so a partly done task keeps its count
            // across sessions.
            dailyTask.CollectCount = PlayerPrefs.GetInt("dailyTaskCollectCount");
        }
        else
        {
            Log.Error("TaskManager InitializeDailyTask Failed, Task Init Failed,taskId = " + id);
        }
        //初始化主面板的任务
        UpdateDailyTaskRequest();
    }

    /// <summary>
    /// 设置任务
    /// </summary>
    public void SetNextDailyTask()
    {
        int id = 0;
        if (EntityManager.Instance != null && EntityManager.Instance.MainPlayerID != 0)
        {
            EntityComponent component = EntityManager.Instance.GetMainPlayer().GetComponent<EntityComponent>();
            // Draws and saves a random id, then zeroes the progress counters; without a main
            // player both steps are skipped and id stays 0.
            id = GetRangeTaskId();
            clearTaskNum();
        }
        Task task = new Task();
        
        if (task.Init(id))
        {
            dailyTask = task;
            RefreshTaskUI();
        }
        else
        {
            Log.Error("TaskManager SetNextDailyTask Failed, Task Init Failed,taskId = " + id);
        }
    }

    /// <summary>
    /// Zeroes every counter that IsCompeletTask accumulates, so the next task starts from nothing.
    /// </summary>
    private void clearTaskNum()
    {
        PlayerPrefs.SetInt("GameDistance", 0);
        PlayerPrefs.SetInt("PropNum", 0);
        PlayerPrefs.SetInt("GameNum", 0);
        PlayerPrefs.SetInt("GameNum", 0);
        PlayerPrefs.SetInt("dailyTaskCollectCount", 0);
    }

    public void UpdateDailyTaskRequest()
    {
        TSingleton<TaskMsg>.Instance.UpdateTaskRequest();
    }

    /// <summary>
    /// 更新任务数据，一般是初始化任务响应
    /// </summary>
    /// <param name="currentTask"></param>
    public void OnUpdateTargetTask(Task currentTask, int leftCount)
    {
        // currentTask may be null, which is what OnFinishTask passes when there is no next task.
        dailyTask = currentTask;
        dailyTaskLeftCount = leftCount;

        RefreshTaskUI();
       
        // Any exception from the main menu panel is discarded, leaving the values set above in
        // place.
        try
        {
            MainMenuPanel.Instance.initTaskNum();
        }
        catch
        {
        }

    }
    
    /// <summary>
    /// Also serves as the confirm callback of the cost dialog shown by OnRefreshTaskCostResponse.
    /// </summary>
    public void RefreshDailyTask()
    {
        if (dailyTask != null)
        {
            TSingleton<TaskMsg>.Instance.RefreshTaskRequest(dailyTask.LocalData.id);
        }
        else
        {
            Log.Error("TaskManager-> RefreshDailyTask Failed,dailyTaks is null!");
        }
    }
    public void OnRefreshDailyTask(Task currentTask)
    {
        if (currentTask != null)
        {
            dailyTask = currentTask;
          
            UpdateCharacterDialyTask(dailyTask.LocalData.id);
            
            RefreshTaskUI();
        }
        else
        {
            Log.Error("TaskManager->OnRefreshDailyTask Failed, currentTask is null!");
        }
    }

    public void UpdateCharacterDialyTask(int id)
    {
        if (EntityManager.Instance != null && EntityManager.Instance.MainPlayerID != 0)
        {
            EntityComponent component = EntityManager.Instance.GetMainPlayer().GetComponent<EntityComponent>();
            component.SetProperty("TaskID", id);
        }
    }

    /// <summary>
    /// Returns true unconditionally, so FinishCurrentDailyTask only needs a held task.
    /// </summary>
    private bool CanFinishCurrentDailyTask()
    {
        return true;
    }
    public void FinishCurrentDailyTask()
    {
        if (dailyTask != null && CanFinishCurrentDailyTask())
        {
            CompleteTask(dailyTask.LocalData.id);
        }
    }

    /// <summary>
    /// Stores the new left count and credits rewards; on a matching taskId it also marks the task
    /// complete and moves on. dailyTask must not be null when this runs.
    /// </summary>
    public void OnFinishTask(int taskId, int nextTaskId, int leftCount)
    {
        dailyTaskLeftCount = leftCount;
        // Rewards come from the locally held task and are credited before the id check.
        UpdateTopBarData(dailyTask);

        if (taskId == dailyTask.LocalData.id)
        {
            // 设置任务状态为完成
            dailyTask.IsComplete = true;

            // The given next id is written to the player entity, even though SetNextDailyTask then
            // draws its own random id.
            UpdateCharacterDialyTask(nextTaskId);
            if (nextTaskId != 0)
            {
                SetNextDailyTask();
            }
            else
            {
                // A zero next id clears the held task, leaving the panel with none.
                OnUpdateTargetTask(null, leftCount);
            }
        }
        else
        {
            Log.Error("TaskManager->OnFinishTask this.taskId = " + dailyTask.LocalData.id + ",taskId = " + taskId);
        }

    }

    /// <summary>
    /// 更新顶部栏数据和完成任务奖励数据
    /// </summary>
    /// <param name="completeTask"></param>
    public void UpdateTopBarData(Task completeTask)
    {
        // Each reward kind is credited at most once, from its first entry in the award list, so a
        // second Coin entry is ignored.
        bool hasUpdateCoin = false;
        bool hasUpdateEnergy = false;
        bool hasUpdateMoney = false;
        if (completeTask != null)
        {
           
            List<TaskDefine.TaskAwardData> taskData = completeTask.LocalData.GetTaskAwardList();

            if (taskData != null)
            {
                foreach (var award in taskData)
                {
                    if (award.awardType == TaskDefine.TaskAward.Coin && !hasUpdateCoin)
                    {
                        PropRecord.addPropCount("Coin", award.num);
                        hasUpdateCoin = true;
                    }
                    else if (award.awardType == TaskDefine.TaskAward.Heart && !hasUpdateEnergy)
                    {
                        // Heart awards go to the Energy count, and RMB awards below go to Diamond.
                        PropRecord.addPropCount("Energy", award.num);
                        hasUpdateEnergy = true;
                    }
                    else if (award.awardType == TaskDefine.TaskAward.RMB && !hasUpdateMoney)
                    {
                        PropRecord.addPropCount("Diamond", award.num);
                        hasUpdateMoney = true;
                    }
                }
            }
        }
    }

    public Task GetCurrentDailyTask()
    {
        return dailyTask;
    }

    public void RefreshTaskUI()
    {
        if (TaskPanel.Instance != null)
        {
            TaskPanel.Instance.RefreshData(dailyTask);
        }
    }

    #region Customs Task
    private bool CanFinishCurrentCustomsTask()
    {
        return false;
    }
    public void FinishCurrnetCustomsTask()
    {
        if (customsTask != null && CanFinishCurrentCustomsTask())
        {
            CompleteTask(customsTask.LocalData.id);
        }
    }
    #endregion

    #region DailyTask

    private int maxDailyTaskLevel = -1;

    public int GetMaxDailyTaskLevel()
    {
        // -1 marks the cache as empty; if no daily config exists it stays -1, and the whole list
        // is scanned again on every call.
        if (maxDailyTaskLevel == -1)
        {
            var taskConfigList = ConfigManager.GetTaskConfigIdList();

            int dailyTaskType = 1;//日常任务
            foreach (TaskConfig config in taskConfigList)
            {
                if (config != null)
                {
                    if (config.taskType == dailyTaskType && config.taskLevel > maxDailyTaskLevel)
                    {
                        maxDailyTaskLevel = config.taskLevel;
                    }
                }
            }
        }
        return maxDailyTaskLevel;
    }

    public Task GetCurrentCustomsTask()
    {
        return customsTask;
    }

    public void GetRefreshTaskCostRequest()
    {
        // Raised before the request so that OnRefreshTaskCostResponse accepts the cost.
        waitingRefreshCost = true;
        TSingleton<TaskMsg>.Instance.RefreshTaskCostResquest();
    }

    public void OnRefreshTaskCostResponse(int type, int num)
    {
        // A zero cost or an unrequested response stops here; this method does not lower the flag.
        if (num == 0 || !waitingRefreshCost)
        {
            return;
        }

        string noticeText = "TaskRefreshDiamondNoticeText";
        if (type == 1)
        {
            noticeText = "TaskRefreshGoldNoticeText";
        }
        if (PropRecord.CanCost(type, num))
        {
            string localString = LocalTextController.GetLocalString(noticeText);
            // string.Format inserts the cost into the localized text; type 1 uses the gold text
            // and every other type the diamond text.
            NotifyPanel.Instance.ShowDialog(string.Format(localString, num), true, RefreshDailyTask);
        }
        else
        {
            // The shortfall is measured against the Coin count for either type: a cost of 500 with
            // 320 coins reports 180.
            int name = PropRecord.getPropCount("Coin");
            CoinShopGrid.showCoin11000Notify(num - name);
        }
    }
    #endregion

    /// <summary>
    /// 得到任务数组的数量
    /// </summary>
    /// <returns></returns>
    public int Count()
    {
        if (taskConfigIdList == null)
            return 0;
        return taskConfigIdList.Count;
    }

    /// <summary>
    /// Draws an id of the form type * 1000 + n, retrying until it differs from the id saved under
    /// TaskId, then saves the new id.
    /// </summary>
    public int GetRangeTaskId()
    {
        int temp = 0;

        do
        {
            System.Random randomType = new System.Random();

            int taskTypeId = 1;

            // Next(0, 99) yields 0 to 98: 1-24 give type 1, 25-64 type 2, 65-74 type 3 and 75-98
            // type 4, while only 0 gives type 5.
            int type = randomType.Next(0, 99);

            if (type > 0 && type <= 24)
            {
                taskTypeId = 1;
            }
            else if (type > 24 && type <= 64)
            {
                taskTypeId = 2;
            }
            else if (type > 64 && type <= 74)
            {
                taskTypeId = 3;
            }
            else if (type > 74 && type <= 99)
            {
                taskTypeId = 4;
            }
            else
            {
                taskTypeId = 5;
            }

            int value = randomType.Next(1, 7);

            // n runs from 1 to 6, so a roll of 30 with n of 4 gives 2004.
            temp = taskTypeId * 1000 + value;
        } while (temp == PlayerPrefs.GetInt("TaskId"));
        PlayerPrefs.SetInt("TaskId", temp);
        return temp;
    }

    /// <summary>
    /// A saved 0 counts as no id, so a new random id is drawn and saved.
    /// </summary>
    public int GetTaskId()
    {
        int id = PlayerPrefs.GetInt("TaskId");
        id = id == 0 ? GetRangeTaskId() : id;
        return id;
    }

    /// <summary>
    /// Needs a current daily task. Besides judging completion, it adds this run's figures to the
    /// PlayerPrefs totals, so each finished run should be passed in only once.
    /// </summary>
    public bool IsCompeletTask(int propNum = 0, int GameNum = 0,MissionType mType = MissionType.ENDLESS_TYPE,int missionID = 0)
    {
        TaskDefine.TaskGoalData goalData = GetTaskGlod(GetCurrentDailyTask().LocalData.taskGoalType);
        TaskDefine.TaskLimitData limitData = GetTaskLimit(GetCurrentDailyTask().LocalData.taskGoalLimit);
       
        if (dailyTask.IsComplete)
        {
            return true;
        }
        else
        {
            switch (goalData.goalType)
            {
                case TaskDefine.TaskGoalType.Distance :
		                if (GamePlayer.Instance != null)
		                {
		                    if (limitData.limitType == TaskDefine.TaskLimitType.OnceLimit)
		                    {
		                        // A once-only distance goal clears the accumulated distance and
		                        // must be beaten in a single run: a goal of 3000 needs a
		                        // TrackDistance above 3000.
		                        PlayerPrefs.SetInt("GameDistance", 0);
		                        return goalData.num < GamePlayer.Instance.TrackDistance;
		                    }
		                    else if (limitData.limitType == TaskDefine.TaskLimitType.TotalLimit)
		                    {
		                        // A goal of 5000, a saved 3200 and a run of 2100.7 sum to 5300, so
		                        // the goal is met; the total is not reset here.
		                        int num = PlayerPrefs.GetInt("GameDistance");
		                        num += (int)GamePlayer.Instance.TrackDistance;
		                        dailyTask.CollectCount = num;
		                        PlayerPrefs.SetInt("dailyTaskCollectCount", dailyTask.CollectCount);
		                        PlayerPrefs.SetInt("GameDistance", num);
		                        // The total is saved, and completion is judged by the accumulated
		                        // distance.
		                        return goalData.num < num;
		                    }
		                    return goalData.num < GamePlayer.Instance.TrackDistance &&
		                        mType == MissionType.ENDLESS_TYPE;
		                }
		                return false;
                case TaskDefine.TaskGoalType.Score:
		                if (GamePlayer.Instance != null)
		                {
		                    // Score goals count only in endless mode and must be strictly
		                    // exceeded.
		                    return goalData.num < GamePlayer.Instance.Score &&
		                        mType == MissionType.ENDLESS_TYPE;
		                }
		                return false;
                case TaskDefine.TaskGoalType.Purchase:
		                // A goal of 3, a saved 1 and a propNum of 1 give 2, which is saved and
		                // returns false; reaching the goal clears the count instead.
		                int _PropNum = PlayerPrefs.GetInt("PropNum");
		                _PropNum += propNum;
		                if (goalData.num <= _PropNum)
		                {
		                    PlayerPrefs.SetInt("PropNum", 0);
		                    return true;
		                }
		                else
		                {
		                    dailyTask.CollectCount = _PropNum;
		                    PlayerPrefs.SetInt("dailyTaskCollectCount", dailyTask.CollectCount);
		                    PlayerPrefs.SetInt("PropNum", _PropNum);
		                    return false;
		                }
                case TaskDefine.TaskGoalType.GameCount:
		
		                int num2 = PlayerPrefs.GetInt("GameNum");
                        // Limit id 1 means endless games and any other id means traditional ones;
                        // games of the other mode add nothing.
                        MissionType taskMissionType = limitData.id == 1 ? MissionType.ENDLESS_TYPE :
                            MissionType.TRADITIONAL_TYPE;

                        if (mType == taskMissionType)
                        {
                            num2 += GameNum;
                            if (goalData.num <= num2)
                            {
                                PlayerPrefs.SetInt("GameNum", 0);
                                return true;
                            }
                            else
                            {
                                dailyTask.CollectCount = num2;
                                PlayerPrefs.SetInt("dailyTaskCollectCount", dailyTask.CollectCount);
                                PlayerPrefs.SetInt("GameNum", num2);
                                return false;
                            }
                        }
                        return false;
                case TaskDefine.TaskGoalType.PassLevel:
		                  // Met when the goal id equals the finished mission id in traditional
		                  // mode; nothing is stored.
		                  return goalData.id == missionID && mType == MissionType.TRADITIONAL_TYPE;
                default:
		                return false;
            }
        }
    }

    /// <summary>
    /// Splits on '|', drops each entry's first and last character, and needs exactly four
    /// space-separated integers: type, item flag (1 is true), id and count. For example, (2 0 0
    /// 500) gives type 2, false, 0 and 500. Later valid entries overwrite earlier ones.
    /// </summary>
    public TaskDefine.TaskGoalData GetTaskGlod(string data)
    {
	    TaskDefine.TaskGoalData taskGoalData;

	    taskGoalData = new TaskDefine.TaskGoalData();


	    string[] strs = data.Split(new char[]{'|'},System.StringSplitOptions.RemoveEmptyEntries);


	    if (strs != null)
	    {
		    for (int i = 0; i < strs.Length; i++)
		    {
                string str = strs[i];

                if (string.IsNullOrEmpty(str))
                    continue;
                // An entry shorter than two characters makes Substring throw, and a non-numeric
                // field makes int.Parse throw.
                str = str.Substring(1, str.Length - 2);
                string[] strs2 = str.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			    if(strs2 != null && strs2.Length == 4)
			    {
				    taskGoalData.goalType = (TaskDefine.TaskGoalType)int.Parse(strs2[0]);
				    taskGoalData.isItemTypeId = int.Parse(strs2[1]) == 1 ? true : false;
				    taskGoalData.id = int.Parse(strs2[2]);
				    taskGoalData.num = int.Parse(strs2[3]);
			    }
		    }
	    }

	    return taskGoalData;
    }

    /// <summary>
    /// Uses the same format as GetTaskGlod but with three fields: limit type, id and count. With no
    /// fitting entry, the default value is returned.
    /// </summary>
    public TaskDefine.TaskLimitData GetTaskLimit(string data)
    {
	    TaskDefine.TaskLimitData taskLimitData;

	    taskLimitData = new TaskDefine.TaskLimitData();

	    string[] strs = data.Split(new char[]{'|'},System.StringSplitOptions.RemoveEmptyEntries);
	    if (strs != null)
	    {
		    for (int i = 0; i < strs.Length; i++)
		    {
                string str = strs[i];

                if (string.IsNullOrEmpty(str))
                    continue;

                str = str.Substring(1, str.Length - 2);

                string[] strs2 = str.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			    if(strs2 != null && strs2.Length == 3)
			    {
				    taskLimitData.limitType = (TaskDefine.TaskLimitType)int.Parse(strs2[0]);
				    taskLimitData.id = int.Parse(strs2[1]);
				    taskLimitData.num = int.Parse(strs2[2]);
			    }
		    }
	    }
	    return taskLimitData;
    }

    /// <summary>
    /// Returns the stored left count, treating 0 as 1. It resets the count to 1 whenever the saved
    /// login date is not today, and saves today in its place.
    /// </summary>
    public int GetLeftNum()
    {
        int left = PlayerPrefs.GetInt("TaskLeftNum");
        left = left == 0 ?  1 : left;
        PlayerPrefs.SetInt("TaskLeftNum",left);
        // With no saved date, today is stored first, so the check below finds no change.
        if(PlayerPrefs.GetString("LastLoginTime") == string.Empty)
        {
            PlayerPrefs.SetString("LastLoginTime",System.DateTime.Now.Date.ToString());
        }
        System.DateTime lastTime = System.DateTime.Parse(PlayerPrefs.GetString("LastLoginTime"));
        if (lastTime != System.DateTime.Now.Date)
        {
            PlayerPrefs.SetString("LastLoginTime",System.DateTime.Now.Date.ToString());
            PlayerPrefs.SetInt("TaskLeftNum", 1);
            return 1;
        }
       
        return left;
    }

    public void SetLeftNum(int num)
    {
        PlayerPrefs.SetInt("TaskLeftNum", num);
    }
}
