/*
 * Keeps a progress table with one Level per configured level id, and runs the in-game state of the
 * level being played: its current section, the section score, the section goals and limits, and
 * the items collected in each section. Init builds levelDic from configuration, and
 * UpdateLevelInfo merges server records or a finished run into it, refreshing LevelPanel when one
 * exists. During play, SectionStart loads the goals and limits of currentSection, CatchItem
 * records pickups and adjusts the section score, and SendTollGateResultNotifyRequest sends the
 * collection. SetResult handles the reward notice and records the pass, and Reset clears the
 * per-run fields before the next run.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;
using Assets.Scripts.Network.Message;
using Assets.Scripts.PlayerComponent._Util;
using System.Linq;

/// <summary>
/// 关卡管理
/// 1.配置缓存，读取
/// 2.关卡进度类
/// 3.星级计算规则
/// </summary>
internal class LevelManager : TSingleton<LevelManager>
{
    public const string CLASS_NAME = "LevelManager";

    private Dictionary<int, TollGateItemRet> levelPassInfoDic = new Dictionary<int, TollGateItemRet>();
    /// <summary>
    /// Keyed by level id. Init fills it from configuration, and every progress lookup and update in
    /// this class reads it.
    /// </summary>
    private Dictionary<int, Level> levelDic = new Dictionary<int, Level>();

    /// <summary>
    /// Id of the level being played, starting at 1. It keys levelDic and ConfigManager lookups, and
    /// SetResult accepts a notice only when the notice carries this id.
    /// </summary>
    private int level=1;
    public int Level
    {
        get { return level; }
        set
        {
            if (level != value)
            {
                level = value;
            }
        }
    }

    public Dictionary<int, Level> LevelDic
    {
        get { return levelDic; }
    }

    public bool ShowLevelSelect = false;

    public bool ShowlevelTarget = false;

    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateLevelInfo(List<TollGateItemRet> infoList) {
        // Merges server pass records into levelDic. A known level is updated only if it is not yet
        // passed locally or the server reports more stars. The update always marks it passed and
        // passes score 0, which the other overload treats as keeping the stored score. Unknown ids
        // are logged and skipped, and a null list or null entries are ignored.
        if (infoList != null) {
            foreach (TollGateItemRet item in infoList) {
                if (item != null)
                {
                    if (levelDic.ContainsKey(item.mission_id))
                    {
                        // Example: a local level passed with 2 stars is updated by a server star
                        // value of 3, but left alone by 2 or 1.
                        if (!levelDic[item.mission_id].Pass || (levelDic[item.mission_id].Pass && levelDic[item.mission_id].StarLevel < item.star))
                        {
                            UpdateLevelInfo(item.mission_id, true, item.star, 0);
                        }
                    }
                    else {
                        Log.Error("LevelManager-> UpdateLevelInfo Failed,Error levelId:" + item.mission_id);
                    }
                }
            }
        }      
    }

    /// <summary>
    /// Applies a result only when the incoming star count is at least the stored one, so stars
    /// never drop. For example, with 2 stored stars an incoming 1 is ignored, while an incoming 2
    /// rewrites the pass flag. The score is overwritten only when it is positive.
    /// </summary>
    public void UpdateLevelInfo(int levelId,bool pass,int starLevel,int score) {
        if (levelDic.ContainsKey(levelId))
        {
            if(levelDic[levelId].StarLevel <= starLevel)
            {
                levelDic[levelId].Pass = pass;
                levelDic[levelId].StarLevel = starLevel;
                if (score > 0)
                {
                    levelDic[levelId].Score = score;
                }

                // The panel entry is refreshed only while a LevelPanel instance exists. Otherwise
                // only the data changes.
                if (LevelPanel.Instance != null)
                {
                    LevelPanel.Instance.UpdateLevelInfo(levelDic[levelId]);
                }
            }         
        }
        else {
            Log.Error("LevelManager-> UpdateLevelInfo Failed,levelId:" + levelId);
        }
    }

    /// <summary>
    /// 获取关卡信息
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public Level GetLevel(int levelId) {
        // Returns null for an unknown id instead of throwing.
        Level localData=null;
        levelDic.TryGetValue(levelId, out localData);
        return localData;
    }

    /// <summary>
    /// 获取当前关卡（未通关的第一个）
    /// </summary>
    /// <returns></returns>
    public Level GetActiveLevel() {
        // Counts passed levels in the order levelDic.Values enumerates, stopping at the first
        // unpassed one. Example: passed, passed, unpassed gives index 2 and returns the third
        // Level. When every level is passed, or the dictionary is empty, index reaches Count and
        // null is returned.
        int index = 0;
        foreach (Level item in levelDic.Values) {
            if (!item.Pass)
            {
                break;
            }
            index++;
        }
        if (index >= levelDic.Count) {
            return null;
        }
        // ToList enumerates Values in the same order as the counting loop, so the index refers to
        // the same entry.
        return levelDic.Values.ToList()[index];
    }

    /// <summary>
    /// 请求关卡通关信息
    /// </summary>
    public void GetLevelPassInfoRequest() {
        TSingleton<FightMsg>.Instance.TollGateInfoRequest();
    }

    private int activeLevelIndex = 0;


    /// <summary>
    /// Result of the current run. SetResult sets it from the server notice and Reset clears it.
    /// </summary>
    private bool passLevel;
    public bool Passlevel
    {
        get { return passLevel; }
        set
        {
            if (value != passLevel)
            {
                passLevel = value;
            }
        }
    }

    private int score;
    public int Score
    {
        get { return score; }
        set
        {
            if (value != score)
            {
                score = value;
            }
        }
    }

    private int star;
    public int Star
    {
        get { return star; }
        set
        {
            if (value != star)
            {
                star = value;
            }
        }
    }

    /// <summary>
    /// 是否是第一次通过关卡
    /// </summary>
    /// <returns></returns>
    public bool IsFirstTimePass()
    {
        // Reads the stored pass flag, so it reports a first pass only until UpdateLevelInfo
        // records the pass. It indexes levelDic directly, so an unknown level id throws
        // KeyNotFoundException.
        return !levelDic[level].Pass;
    }

    /// <summary>
    /// 是否是最后一关
    /// </summary>
    /// <returns></returns>
    public bool IsFinallySection()
    {
        // True once currentSection has reached the configured segment count. For example, 3
        // segments with section 3 gives true. Like IsFirstTimePass, it throws for a level id
        // missing from levelDic.
        if (levelDic[level].LocalData.segments <= currentSection)
        {
            return true;
        }
        return false;
    }

    public void SetResult(TollGateRewardNotify tollGateRewardNotice)
    {
        // Accepts the notice only when it reports result 1 for the level being played. Otherwise
        // the run fields keep their previous values, but the WaitingPanel call and ShowResult
        // still run.
        bool isPassLevel = false;
        if (tollGateRewardNotice != null && tollGateRewardNotice.result == 1 && tollGateRewardNotice.mission_id == Level)
        {
            passLevel = true;
            score = tollGateRewardNotice.score;
            star = tollGateRewardNotice.star;
            isPassLevel = true;
        }
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, false, false, -1, false);
        ShowResult();
        // Progress is recorded after the result UI is shown, using the star and score values just
        // stored from the notice.
        if (isPassLevel) {
            UpdateLevelInfo(tollGateRewardNotice.mission_id, passLevel, star, score);
        }      
    }

    //关卡相关
    private int currentSection = 1;
    /// <summary>
    /// currentSection is 1-based, and target and segment-notice lists are indexed with
    /// currentSection - 1. sectionScore starts at 100 for each section: SectionStart and Reset
    /// restore it, and CatchItem lowers it.
    /// </summary>
    private int sectionScore = 100;
    private List<TaskDefine.TaskGoalData> taskGoalDataList = new List<TaskDefine.TaskGoalData>();
    private List<TaskDefine.TaskLimitData> taskGoalLimitDataList = new List<TaskDefine.TaskLimitData>();
    private List<TaskGoalGrid> taskGoalGridList = new List<TaskGoalGrid>();
    /// <summary>
    /// Collected items grouped by section number. Each item id appears once per section with a
    /// summed count, and the whole map is sent with the result request.
    /// </summary>
    private Dictionary<int, List<Collection>> levelCollection = new Dictionary<int, List<Collection>>();
    
    /// <summary>
    /// 当前关卡章节
    /// </summary>
    public int CurrentSection { get { return currentSection; } }

    public LevelConfig GetCurrentLevelConfig()
    {
        // May return null. Callers in this class treat a null config as having no level data.
        return ConfigManager.GetLevelConfig(level);
    }

    public Level GetCurrentLevel()
    {
        // Throws KeyNotFoundException when the current level id is not in levelDic.
        return levelDic[level];
    }

    public static bool IsRecipeEnable(Level level)
    {
        // A recipe is enabled only for a level with a positive menuId that is passed with at least
        // 2 stars and whose config reports a recipe. A null level gives false.
        return level != null && (level.LocalData.menuId > 0 && level.Pass && level.StarLevel >= 2 && level.LocalData.HaveRecipe());
    }

    /// <summary>
    /// 根据xml文件信息初始化LevelDic
    /// </summary>
    public void Init()
    {
        // Rebuilds levelDic from the configured ids, creating one Level per id that has a non-null
        // config. Repeated ids keep their first entry.
        if (levelDic != null)
        {
            levelDic.Clear();
            Level level = null;
            LevelConfig levelConfig = null;
            foreach (int levelId in ConfigManager.GetLevelConfigList())
            {
                levelConfig = ConfigManager.GetLevelConfig(levelId);
                if (levelConfig != null && !levelDic.ContainsKey(levelId))
                {
                    level = new Level();
                    level.LocalData = levelConfig;
                    levelDic.Add(levelId, level);
                }
            }
        }
    }

    /// <summary>
    /// 关卡通关后重置
    /// </summary>
    public void Reset()
    {
        // Clears only per-run state. levelDic progress and the current level id are kept, and the
        // goal and limit lists are left for the next SectionStart to replace.
        currentSection = 1;
        taskGoalGridList.Clear();
        score = 0;
        star = 0;
        passLevel = false;
        sectionScore = 100;
        levelCollection.Clear();
    }

    /// <summary>
    /// 获取当前章节目标信息
    /// </summary>
    public List<TaskDefine.TaskGoalData> GetLevelTargetData()
    {
        LevelConfig levelConfig = GetCurrentLevelConfig();
        if (levelConfig != null)
        {
            // The level's target list holds one task id per section. Section n reads entry n - 1,
            // and a section past the end of the list throws.
            int taskId = levelConfig.GetLevelTargets()[currentSection - 1];
            TaskConfig taskConfig = ConfigManager.GetTaskConfig(taskId);
            return taskConfig.GetTaskGoalList();   
        }
        return null;
    }

    /// <summary>
    /// 当前章节的计分
    /// </summary>
    public int SectionScore
    {
        get { return sectionScore;}
        set 
        {
            // Unlike the other setters there is no change check: every assignment pushes the value
            // to InGamePanel, which must exist.
            sectionScore = value;
            InGamePanel.Instance.UpdateAdventureScore(sectionScore);
        }
    }

    /// <summary>
    /// 是否有下一章节
    /// </summary>
    /// <returns></returns>
    public bool HasNextSection()
    {
        LevelConfig levelConfig = GetCurrentLevelConfig();
        // Example: with 3 segments, section 2 gives true and section 3 gives false.
        if (levelConfig != null && levelConfig.segments > currentSection)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 章节切换
    /// </summary>
    public void SetNextSectionTrackBlock()
    {
        // Queues the transition track: block 2102 with argument 6, then the next section's block
        // from TrackBlockManager, and then another 2102 block only when the next section is not
        // the last. With 3 segments, moving from section 1 adds the third block (next 2 < 3),
        // while moving from section 2 does not (next 3 is last).
        int nextSection = currentSection + 1;

        LevelConfig levelConfig = GetCurrentLevelConfig();
        if (levelConfig != null && levelConfig.segments > currentSection)
        {
            //开场壳
            TSingleton<TrackBlockManager>.Instance.PushTrackBlock(2102, 6);
            //章节终点
            TSingleton<TrackBlockManager>.Instance.PushTrackBlock(TSingleton<TrackBlockManager>.Instance.GetTrackBlockInLevel(level, nextSection));
            //如果章节切换需要停顿的话就添加一个终点场景了 无需停顿则接下一章起点，不添加
            if (levelConfig.segments > nextSection)
            {
                TSingleton<TrackBlockManager>.Instance.PushTrackBlock(2102, 6);
            }

            // Runs 9 times, with max going from 0 to 8. Each pass attaches the next queued block
            // to lastTrackBlock and adds it to the player's active blocks when it is not null.
            // After the seventh attachment, that block's Start is set.
            int max = 0;
            while (max <= 8)
            {
                TSingleton<TrackBlockManager>.Instance.AttachTrackBlock(ref GameController.Instance.lastTrackBlock);
                if (GameController.Instance.lastTrackBlock != null)
                {
                    GamePlayer.Instance.ActiveTrackBlock.Add(GameController.Instance.lastTrackBlock);
                }
                max++;
                if (max == 7)
                {
                    GameController.Instance.lastTrackBlock.Start = true;
                }
            }
        }   
    }
    /// <summary>
    /// 通关执行章节切换
    /// </summary>
    public void ChangeToNextSection()
    {
        LevelConfig levelConfig = GetCurrentLevelConfig();
        if (levelConfig != null && levelConfig.segments > currentSection)
        {
            // Advances only while segments remain, so currentSection never goes past the segment
            // count.
            currentSection++;
        }
    }
    /// <summary>
    /// 获取章节对应的目标信息（两份）
    /// </summary>
    public List<TaskDefine.TaskGoalData> GetSectionLevelGoalData(int section)
    {
        // Always returns a new list. When the config or task is missing the list is empty, never
        // null. section is 1-based, and AddRange copies the goal entries into the returned list.
        List<TaskDefine.TaskGoalData> sectionGoalList = new List<TaskDefine.TaskGoalData>();

        LevelConfig levelConfig = GetCurrentLevelConfig();
        if (levelConfig != null) 
        {
            int taskId = levelConfig.GetLevelTargets()[section - 1];
            TaskConfig taskConfig = ConfigManager.GetTaskConfig(taskId);
            if (taskConfig != null)
            {
                sectionGoalList.AddRange(taskConfig.GetTaskGoalList());
            }
        }
        return sectionGoalList;
    }
    /// <summary>
    /// 获取章节对应的关卡限制
    /// </summary>
    public List<TaskDefine.TaskLimitData> GetSectionGoalLimitData(int section)
    {
        // Same lookup as GetSectionLevelGoalData, but it collects the task's limit entries instead
        // of its goals.
        List<TaskDefine.TaskLimitData> taskGoalLimitList = new List<TaskDefine.TaskLimitData>();

        LevelConfig levelConfig = GetCurrentLevelConfig();
        if (levelConfig != null)
        {
            int taskId = levelConfig.GetLevelTargets()[section - 1];
            TaskConfig taskConfig = ConfigManager.GetTaskConfig(taskId);
            if (taskConfig != null)
            {
                taskGoalLimitList.AddRange(taskConfig.GetTaskGoalLimitList());
            }
        }

        return taskGoalLimitList;
    }
  
    public void ShowLevelSectionNotice(InGamePanel.CenterNoticeDelegate centerNoticeDelegate = null)
    {
        LevelConfig levelConfig = GetCurrentLevelConfig();
        if (levelConfig == null)
        {
            return;
        }
        // Fills the localized notice with the 1-based section number and the localized segment
        // name taken from index currentSection - 1.
        string sectionName = string.Format(LocalTextController.GetLocalString("UI_level_section_notice"), currentSection, LocalTextController.GetLocalString(levelConfig.GetSegmentNotice()[currentSection - 1]));
        if (InGamePanel.Instance != null)
        {
            InGamePanel.Instance.ShowCenterTextNotice(sectionName, centerNoticeDelegate);
        }
    }

    /// <summary>
    /// 关卡主线目标ID
    /// </summary>
    public List<TaskDefine.TaskGoalData> TaskGoalDataList
    {
        get { return taskGoalDataList; }
        set
        {
            if (taskGoalDataList != value)
            {
                taskGoalDataList = value;
            }
        }
    }
    /// <summary>
    /// 关卡主线目标ID所需物品
    /// </summary>
    public List<TaskDefine.TaskLimitData> TaskGoalLimitDataList
    {
        get { return taskGoalLimitDataList; }
        set
        {
            if (taskGoalLimitDataList != value)
            {
                taskGoalLimitDataList = value;
            }
        }
    }

    public List<TaskGoalGrid> TaskGoalGridList
    {
        get { return taskGoalGridList; }
        set
        {
            if (value != taskGoalGridList)
            {
                taskGoalGridList = value;
            }
        }
    }

    public void CreateLevelSectionTarget()
    {
        if (InGamePanel.Instance != null)
        {
            InGamePanel.Instance.CreateLevelSectionTarget();
        }
    }

    public void UpdateSectionTaskGoal(int id, int num)
    {
    }

    /// <summary>
    /// 请求进入关卡
    /// </summary>
    public void SendFightRequest()
    {
        int playerId = (int)TSingleton<EntityManager>.Instance.MainPlayerID;
        TSingleton<FightMsg>.Instance.FightRequest(level, playerId, MissionType.TRADITIONAL_TYPE);
    }
    /// <summary>
    /// 请求通关奖励
    /// </summary>
    public void SendTollGateResultNotifyRequest(int result = 1)
    {
        // Calls releaseSkill(3) on the active pet, if there is one, before sending.
        // levelCollection is sent as it stands, so Reset must not run before this call or the
        // collection is lost.
        if(TSingleton<PetManager>.Instance.curPet != null)
        {
            TSingleton<PetManager>.Instance.curPet.releaseSkill(3);
        }     
        TSingleton<FightMsg>.Instance.TollGateResultNotifyRequest(level, result, levelCollection);
    }

    #region 游戏开始处理

    /// <summary>
    /// 游戏开始处理 -- show and init
    /// </summary>
    public void StartGame()
    {
        //Main UI
        PanelManager.Instance.ShowPanel<LevelPanel>(PanelType.LevelPanel, false, false, -1, false);
        //tutor
        if (level == 1)
        {
            // Only levels 1 and 2 start a tutorial.
            GameController.StartTutorial(GameController.TutorialType.Level1);
        }
        else if (level == 2)
        {
            GameController.StartTutorial(GameController.TutorialType.Level2);
        }
        //道具栏
        PropsStorePanel.Instance.StartGame();
    }

    public void ShowResult()
    {
        //展示结算，而后关闭
        if (InGameNoticePanel.Instance != null)
        {
            InGameNoticePanel.Instance.ShowResultUI(true);
        }
    }

    /// <summary>
    /// 游戏关卡任务，开始计数
    /// </summary>
    public void SectionStart()
    {
        ShowLevelSectionNotice();
        taskGoalDataList = GetSectionLevelGoalData(currentSection);
        taskGoalLimitDataList = GetSectionGoalLimitData(currentSection);
        CreateLevelSectionTarget();
        SectionScore = 100;
        InGamePanel.Instance.ShowTempUI(IsHaveLimitType(TaskDefine.TaskLimitType.Temperature));
    }

    /// <summary>
    /// 考虑多个限制条件，比较复杂，暂时只出现温度限制
    /// </summary>
    /// <returns></returns>
    public int GetTemperature()
    {
        // Returns num of the first Temperature limit, or 0 when the section has none.
        int temper = 0;
        foreach (TaskDefine.TaskLimitData taskLimit in taskGoalLimitDataList)
        {
            if (taskLimit.limitType == TaskDefine.TaskLimitType.Temperature)
            {
                temper = taskLimit.num;
                break;
            }
        }
        return temper;
    }

    /// <summary>
    /// 收集信息提交
    /// </summary>
    public Dictionary<int, List<Collection>> LevelCollection
    {
        get { return levelCollection; }
    }

    public int AddToCollection(int itemId, int num = 1)
    {
        // A section gets its list on its first pickup. The method adds to the existing entry for
        // itemId and returns the running total. For example, collecting item 5 twice with num 1
        // returns 1 and then 2.
        if (!levelCollection.ContainsKey(currentSection))
        {
            List<Collection> sectionCollection = new List<Collection>();
            levelCollection.Add(currentSection, sectionCollection);
        }
        foreach (Collection collection in levelCollection[currentSection])
        {
            if (collection != null && collection.id == itemId)
            {
                collection.num += num;
                return collection.num;
            }
        }
        Collection tmp = new Collection();
        tmp.id = itemId;
        tmp.num = num;
        levelCollection[currentSection].Add(tmp);
        return num;
    }

    /// <summary>
    /// Only goals with a positive num count as targets.
    /// </summary>
    public bool IsTarget(int itemId)
    {
        if (taskGoalDataList != null)
        {
            foreach (TaskDefine.TaskGoalData taskGoal in taskGoalDataList)
            { 
                if(itemId == taskGoal.id && taskGoal.num > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsMeetConditions(int itemId)
    {
        bool isMeetConditions = false;
        // Without a Temperature limit every item qualifies. With one, some Temperature limit's num
        // must equal the player's CurrentTempType cast to int.
        if (!IsHaveLimitType(TaskDefine.TaskLimitType.Temperature))
        {
            isMeetConditions = true;
        }
        else if (taskGoalLimitDataList != null)//目前只需满足该特性
        {
            foreach (TaskDefine.TaskLimitData taskGoalLimit in taskGoalLimitDataList)
            {
                if (taskGoalLimit.limitType == TaskDefine.TaskLimitType.Temperature)
                {
                    if(taskGoalLimit.num == (int)GamePlayer.Instance.CurrentTempType)
                    {
                        isMeetConditions = true;
                        break;
                    }
                }
            }
        }
        return isMeetConditions;
    }

    public bool IsHaveLimitType(TaskDefine.TaskLimitType limitType) {
        bool isHave = false;
        foreach (TaskDefine.TaskLimitData taskGoalLimit in taskGoalLimitDataList)
        {
            if (taskGoalLimit.limitType == limitType)
            {
                isHave = true;
                break;
            }
        }
        return isHave;
    }

    /// <summary>
    /// 解决同屏多个同一dropbox碰撞的情况,自调用增加识别
    /// </summary>
    public void CatchItem(int id, int num = 1)
    {
        // Non-target items are always collected. Target items are collected only when conditions
        // hold, and then the running total updates the first goal grid with that id.
        bool isTaregt = IsTarget(id);
        bool isMeetConditions = IsMeetConditions(id);
        bool dropItem = !isTaregt || (isTaregt && isMeetConditions);
        if (dropItem)
        {
            int getNum = AddToCollection(id, num);
            if (isTaregt && isMeetConditions)
            {
                foreach (TaskGoalGrid taskgoal in taskGoalGridList)
                {
                    if (taskgoal != null && taskgoal.taskGoalData.id == id)
                    {
                        taskgoal.UpdatTaskGoalNum(getNum);
                        break;
                    }
                }
            }
        }     
        // Target pickups cost nothing, and each non-target unit costs 5. For example, a score of 8
        // with 2 non-targets caught becomes -2, which is then clamped to 0.
        SectionScore += isTaregt?0: -5 * num;
        if (SectionScore < 0)
        {
            SectionScore = 0;
        }
    }
    #endregion
}
