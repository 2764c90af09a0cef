/*
 * Runs the game-flow side of a run and its results. FightRequest checks that a level is unlocked
 * and that there is enough energy, then spends energy and starts the chosen mode.
 * FightResultNotifyRequest and TollGateResultNotifyRequest turn a finished run into score, coins,
 * stars and level awards, save them to PropRecord and update the UI. FightRequest writes MissionID
 * in traditional mode, and both result methods read that field for their daily-task check, so
 * FightRequest has to run before them. FightReliveRequest charges diamonds for a revive. Once the
 * revive cap is reached, it ends the run through ReliveMax.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using Assets.Scripts.Item;

namespace Assets.Scripts.Network.Message
{
    internal class FightMsg : TSingleton<FightMsg>
    {
        /// <summary>
        /// Written only by FightRequest in traditional mode. The task-completion checks read this
        /// field, not the missionId argument of the result methods.
        /// </summary>
        private int MissionID = 0;
        public void FightRequest(int missionid, int playerId, MissionType missionType = MissionType.TRADITIONAL_TYPE)
        {
            PropRecord.CheckDay();
            // Endless and N-choose-1 modes cost 1 energy. Traditional mode replaces this with the
            // level's configured consume value.
            int energyNeed = 1;

            //传统大冒险
            if (missionType == MissionType.TRADITIONAL_TYPE)
            {
                MissionID = missionid;
                LevelConfig config = ConfigManager.GetLevelConfig(missionid);
                // A level stays locked until the level before it has at least one star, and level
                // 1 is always open. For example, missionid 5 needs getLevelStar(4) > 0.
                if (PropRecord.getLevelStar(missionid - 1) <= 0 && missionid != 1)
                {
                    NotifyPanel.Instance.ShowDialog(143, false);
                    return;
                }

                energyNeed = config.consume;
            }

            // When energy is short, the purchase flow opens and the method returns before anything
            // is deducted or started.
            if (PropRecord.getPropCount("Energy") < energyNeed)
            {
                EnergyShopGrid.OnBuy30Energy();
                return;
            }

            GameCenterItemManager.Instance.InitItemCostDict();

            //传统大冒险
            if (missionType == MissionType.TRADITIONAL_TYPE)
            {
                // Traditional mode pays and starts at once. The other two modes below do nothing
                // while the store panel's energy tween is playing, so a repeated request during
                // the tween is ignored.
                PropRecord.addPropCount("Energy", -energyNeed);
                TSingleton<LevelManager>.Instance.StartGame();
            }
            else if (!PropsStorePanel.Instance.isInPlayEnergyTween())
            {
                //无尽大冒险
                if (missionType == MissionType.ENDLESS_TYPE)
                {
                    // Endless mode deducts energy here and plays the tween, but it does not start
                    // the run in this method.
                    PropRecord.addPropCount("Energy", -energyNeed);
                    PropsStorePanel.Instance.playEnergyTween();
                }
                //N选1
                else
                {
                    // N-choose-1 spends no energy here. It only asks the PVP network object for
                    // the server status.
                    TSingleton<PVPManager>.Instance.network.OnPVPCheckServerStatusRequest();
                }
            }
        }

        /// <summary>
        /// Builds the reward for the mode, credits its coins, passes it to GamePlayer, and then
        /// either moves the death camera or returns to the main menu. The time and missionId
        /// arguments are not read in this body.
        /// </summary>
        public void FightResultNotifyRequest(int result, List<Collection> itemCollection, List<Collection> usePropsCollection, int time, int missionId, int miles, MissionType type)
        {
            FightRewardNotify data = null;
            switch (type)
            {
                case MissionType.TRADITIONAL_TYPE:
                    // Traditional settlement returns a new FightRewardNotify with no fields set.
                    data = FightResult_Traditional();
                    break;
                case MissionType.ENDLESS_TYPE:
                    data = FightResult_Endless(itemCollection, usePropsCollection, miles);
                    // Only endless mode reports its score to the ranking.
                    TSingleton<Assets.Scripts.Ranking.RankNetwork>.Instance.UpdateRankScoreRequest(data.score);
                    break;
                case MissionType.NS_TYPE:
                    data = new FightRewardNotify();
                    break;
            }
            // Coins credited are base silver plus the ruyi copy plus the pet bonus. For example,
            // 10 + 10 + 2 adds 22 Coin.
            int totalGoldNumber = data.silver + data.ruyisilver + data.petaddsilver;
            PropRecord.addPropCount("Coin", totalGoldNumber);
            if(GamePlayer.Instance != null)
            {
                GamePlayer.Instance.SetResult(data.score, data.silver, data.ruyisilver,data.petaddsilver);
            }
		
            // A GAME_RESULT_PODERROR result only sets the camera's dieMoveCamera flag. Every other
            // result resets the track blocks and switches to the main-menu handler, but only when
            // HandlerManager exists.
            if (result == (int)GameResultCode.GAME_RESULT_PODERROR)
            {                
                Camera.main.GetComponent<GameCameraController>().dieMoveCamera = true;
            }
            else
            {
                if(HandlerManager.Instance != null)
                {
                    TSingleton<TrackBlockManager>.Instance.Reset();
                    HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.MainMenuHandler);
                    if (PropRecord.GetFightFirst() && PropsStorePanel.Instance.gameObject.activeSelf)
                    {
                        PropsStorePanel.Instance.OnClose();
                    }
                }
            }

            // The check runs only while GetLeftNum() is 5 or less. Its result overwrites
            // IsComplete, so a false result clears a flag that was set earlier.
            if(TSingleton<TaskManager>.Instance.GetLeftNum() <= 5)
            {
                TSingleton<TaskManager>.Instance.GetCurrentDailyTask().IsComplete = TSingleton<TaskManager>.Instance.IsCompeletTask(0, 1, type, MissionID);
            }
        }

        /// <summary>
        /// 获取宠物增加的银币百分比
        /// </summary>
        /// <returns></returns>
        private int getPetAddSilverPercent()
        {
            // The pet id is stored as the "Pet" prop count. The result stays 0 unless that pet has
            // a config, applies to every mission or to normal missions, and has limitType 1.
            int add_silver_percent = 0;
            int pet_id = PropRecord.getPropCount("Pet");
            PetConfig petConfig = ConfigManager.getPetConfig(pet_id);
            if (petConfig != null)
            {
                if (petConfig.missionType == (int)PetMissionType.EVERY || petConfig.missionType == (int)PetMissionType.NORMALMISSION)
                {
                    if (petConfig.limitType == 1)
                    {
                        int pet_level = PropRecord.getPetLevel(pet_id);
                        List<int> effectTypeList = petConfig.getEffectTypeList();
                        // getValue depends only on the pet level and not on the effect type, so a
                        // repeated ADD_SILVER_PERCENT entry gives the same percent again.
                        foreach (int type in effectTypeList)
                        {
                            if (type == (int)PetEffectType.ADD_SILVER_PERCENT)
                            {
                                add_silver_percent = (int)petConfig.getValue(pet_level);
                            }
                        }
                    }
                }
            }
            return add_silver_percent;
        }

        /// <summary>
        /// 传统大冒险结算
        /// </summary>
        private FightRewardNotify FightResult_Traditional()
        {
            int add_silver_percent = getPetAddSilverPercent();
            FightRewardNotify ret = new FightRewardNotify();
            return ret;
        }

        /// <summary>
        /// 无限行商路结算
        /// </summary>
        /// <param name="itemCollection"></param>
        /// <param name="usePropsCollection"></param>
        /// <param name="miles"></param>
        /// <returns></returns>
        private FightRewardNotify FightResult_Endless(List<Collection> itemCollection, List<Collection> usePropsCollection, int miles)
        {
            // The role level comes from the "Avatar" prop. Its level config supplies gold_a, a
            // percent bonus that applies to gold-coin score only.
            int role_level = PropRecord.getRoleLevel(PropRecord.getPropCount("Avatar"));
            CharacterLevelConfig roleLevelConfig = ConfigManager.GetCharaterLevelConfig(role_level);
            bool isUseRuyi = false;
            if (usePropsCollection != null)
            {
                // Ruyi counts as used if any used prop has the RUYI id. Duplicate entries change
                // nothing.
                foreach (Collection pair in usePropsCollection)
                {
                    if (pair.id == (int)GameCenterItemType.RUYI)
                    {
                        isUseRuyi = true;
                    }
                }
            }
            int add_silver_percent = getPetAddSilverPercent();
            int score = 0;
            int silver = 0;
            if (itemCollection != null)
            {
                foreach (Collection pair in itemCollection)
                {
                    ItemConfig itemConfig = ConfigManager.GetItemConfig(pair.id);
                    // Item types 0, 1 and 2 add 1, 5 and 50 raw silver per item. Any other type
                    // adds neither score nor silver.
                    switch (itemConfig.item_type)
                    {
                        //金币
                        case 0:
                            // Example: 20 gold items with item score 10 and gold_a 50 give 20 × 10
                            // × 1.5 = 300.
                            int goldScore = (int)(pair.num * itemConfig.score * ((100 + roleLevelConfig.gold_a) / 100.0f));
                            silver += pair.num * 1;
                            // The role bonus multiplies only this item's score, keeping the
                            // fraction: gold_a 50 gives 1.5.
                            score += goldScore;
                            break;
                        //红色币
                        case 1:
                            score += (int)(pair.num * itemConfig.score);
                            silver += pair.num * 5;
                            break;
                        //蓝币
                        case 2:
                            score += (int)(pair.num * itemConfig.score);
                            silver += pair.num * 50;
                            break;
                    }
                }
            }

            // Distance adds half a point per mile, truncated, so 101 miles gives 50.
            score += (int)(miles * 0.5);
            // Raw silver is scaled to 5% and truncated. For example, 10 gold and 2 blue coins give
            // 110 raw, 5.5, then 5.
            silver = (int)(silver * 0.05);

            // The pet bonus uses integer division on the already scaled silver. For example, 5
            // silver at 30% gives 150 / 100 = 1.
            int petaddsilver = silver * add_silver_percent / 100;

            FightRewardNotify ret = new FightRewardNotify();
            ret.score = score; 
            ret.silver = silver; 
            ret.petaddsilver = petaddsilver;
            if (isUseRuyi)
            {
                // Ruyi adds a second amount equal to the base silver. The pet bonus is not
                // doubled.
                ret.ruyisilver = silver;
            }

            return ret;
        }

        //复活请求
        public void FightReliveRequest(NotifyPanel.NotifyDelegate conformDelegate = null,
            NotifyPanel.NotifyDelegate cancleDelegate = null)
        {
            // A visible waiting panel is hidden before any check, so it is closed even when no
            // revive happens.
            if (WaitingPanel.Instance != null && WaitingPanel.Instance.visible)
                PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, false);
            int diamondCount = PropRecord.getPropCount("Diamond");
            // The cap is tested before the diamond balance, so after 10 revives the player is
            // never sent to the shop. ReliveMax is passed as the dialog's callback.
            if (GamePlayer.Instance.reliveCount >= 10)
            {
                Log.Warning("relive max");
                NotifyPanel.Instance.ShowDialog(LocalTextController.GetLocalString("ErrorCode_138"),
                    false, ReliveMax);
                return;
            }
            // Each revive costs 10 diamonds. When the balance is short, the diamond purchase opens
            // with the caller's delegates and no revive happens.
            if (diamondCount < 10)
            {
                DiamondShopGrid.OnBuy540Diamond(10, conformDelegate, cancleDelegate);
                return;
            }
            if (GamePlayer.Instance != null && InGameNoticePanel.Instance != null)
            {
                InGameNoticePanel.Instance.ShowReliveUI(false);
                GamePlayer.Instance.Relive();
                // The value returned by addPropCount is what the top bar's diamond display
                // receives.
                int diamondCostTimes = PropRecord.addPropCount("Diamond", -10);
                if (TopBarPanel.Instance != null)
                {
                    TopBarPanel.Instance.UpdateDiamond(diamondCostTimes);
                }                
            }
        }

        /// <summary>
        /// Ends the run as GAME_RESULT_PODERROR, using the current collections, elapsed time,
        /// distance and the scene's selected mode. The mission id is passed as 0.
        /// </summary>
        void ReliveMax()
        {
            List<Collection> itemCollection = GameController.Instance.GetColletionList();
            List<Collection> usePropsCollection = TSingleton<PropsStoreManager>.Instance.getUsePropCollctionList();
            TSingleton<FightMsg>.Instance.FightResultNotifyRequest((int)GameResultCode.GAME_RESULT_PODERROR, itemCollection, usePropsCollection,
                (int)GamePlayer.Instance.TimeSinceGameStart, 0, (int)GamePlayer.Instance.TrackDistance, SceneManager.GetManager.currentSelectMode);
        }

        //关卡列表请求
        public void TollGateInfoRequest()
        {
            // Only levels with at least one star are listed, in the order of the config list.
            // Unplayed levels are left out.
            List<TollGateItemRet> list = new List<TollGateItemRet>();
            List<int> levelConfigList = ConfigManager.GetLevelConfigList();
            foreach (int missionId in levelConfigList)
            {
                if (PropRecord.getLevelStar(missionId) > 0)
                {
                    TollGateItemRet itemRet = new TollGateItemRet();
                    itemRet.mission_id = missionId;
                    itemRet.star = PropRecord.getLevelStar(missionId);
                    list.Add(itemRet);
                }
            }
            TSingleton<LevelManager>.Instance.UpdateLevelInfo(list);
        }

        //关卡结算请求
        public void TollGateResultNotifyRequest(int missionId, int result, Dictionary<int, List<Collection>> collectionDic)
        {
            // Unlike FightResultNotifyRequest, this task check runs only for a
            // GAME_RESULT_PODERROR result, and it uses the MissionID field.
            if (TSingleton<TaskManager>.Instance.GetLeftNum() <= 5 && result == (int)GameResultCode.GAME_RESULT_PODERROR)
            {
                TSingleton<TaskManager>.Instance.GetCurrentDailyTask().IsComplete = TSingleton<TaskManager>.Instance.IsCompeletTask(0, 1, MissionType.TRADITIONAL_TYPE, MissionID);
            }
            // The target total sums every goal count across all target tasks. The collected total
            // below sums counts regardless of item id, so the two are compared as plain totals.
            Dictionary<int, List<Collection>> targetDic = getLevelTargetCollection(missionId);
            int targetResult = 0;
            int rsultScore = 0;
            foreach (KeyValuePair<int, List<Collection>> pair in targetDic)
            {
                foreach (Collection col in targetDic[pair.Key])
                {
                    targetResult += col.num;
                }
            }

            foreach (KeyValuePair<int, List<Collection>> pair in collectionDic)
            {
                foreach (Collection col in collectionDic[pair.Key])
                {
                    rsultScore += col.num;
                }
            }

            // Distance and Score goals of the current section add progress capped at their goal
            // number, so going past a goal does not raise the ratio further.
            List<TaskDefine.TaskGoalData> taskGoalDataList = TSingleton<LevelManager>.Instance.GetSectionLevelGoalData(TSingleton<LevelManager>.Instance.CurrentSection);
            if (taskGoalDataList != null && taskGoalDataList.Count > 0) 
            {
                for (int i = 0; i < taskGoalDataList.Count; i++) 
                {
                    if (taskGoalDataList[i].goalType == TaskDefine.TaskGoalType.Distance)
                    {
                        rsultScore += (int)Mathf.Min(taskGoalDataList[i].num, GamePlayer.Instance.TrackDistance);
                    }
                    else if (taskGoalDataList[i].goalType == TaskDefine.TaskGoalType.Score)
                    {
                        rsultScore += (int)Mathf.Min(taskGoalDataList[i].num, InGamePanel.Instance.allMark);
                    }
                }
            }

            // The division is floating point, so a zero target total does not throw.
            float ratio = 1.0f * rsultScore / targetResult;
            TollGateRewardNotify data = new TollGateRewardNotify();
            data.result = result;
            data.mission_id = missionId;
            // The score is a percentage clamped to 1..100. For example, 15 of 20 gives ratio 0.75
            // and score 75.
            data.score = Mathf.Clamp((int)(100 * ratio), 1, 100);
            // The star count is the ratio divided by a third, truncated and clamped to 1..3. For
            // example, 0.75 gives 2.25 and 2 stars, 1.0 gives 3, and collecting nothing still
            // gives 1 star.
            data.star = Mathf.Clamp((int)(ratio / 0.33333f), 1, 3);
            // Only this result code pays awards, records the star and adds 1 energy.
            if (result == (int)GameResultCode.GAME_RESULT_PODERROR)
            {
                int lastStar = PropRecord.getLevelStar(missionId);
                LevelConfig levelConfig = ConfigManager.GetLevelConfig(missionId);
                // A level with no stored star pays its first-pass award, and later passes pay the
                // normal award. Title awards add nothing here.
                List<TaskDefine.TaskAwardData> list = lastStar == 0 ? levelConfig.GetFirstPassAward() : levelConfig.GetLevelAward();
                for (int i = 0; i < list.Count; i++)
                {
                    TaskDefine.TaskAwardData award = list[i];
                    switch (award.awardType)
                    {
                        case TaskDefine.TaskAward.Coin:
                            PropRecord.addPropCount("Coin", award.num);
                            break;
                        case TaskDefine.TaskAward.Heart:
                            PropRecord.addPropCount("Energy", award.num);
                            break;
                        case TaskDefine.TaskAward.RMB:
                            PropRecord.addPropCount("Diamond", award.num);
                            break;
                        case TaskDefine.TaskAward.Prop:
                            PropRecord.AddItemCount(award.id, award.num);
                            break;
                        case TaskDefine.TaskAward.Title:
                            break;
                    }
                }
                // The star is stored only when it is higher than a star already earned.
                PropRecord.setLevelStar(missionId, Mathf.Max(lastStar, data.star));
                PropRecord.addPropCount("Energy", 1);
            }
            TSingleton<LevelManager>.Instance.SetResult(data);

            // The grid at index missionId is marked as passed only when the active level's id is
            // missionId + 1 and missionId now has a star.
            Level level = TSingleton<LevelManager>.Instance.GetActiveLevel();
            if (level != null && (missionId == (level.LocalData.id - 1)) &&
                PropRecord.getLevelStar(missionId) > 0)
            {
                List<BaseGrid> gridList = LevelPanel.Instance.levelGridContent.GetComponent<LevelGridCreator>().GetList();
                LevelGrid gird = (LevelGrid)gridList[missionId];
                gird.SetPassLevel(true, true);
            }

            PlayerPrefs.SetInt("PetRewardCoin", data.petaddsilver);
        }

        /// <summary>
        /// Gives each target task of the level its own key, 1, 2, 3 and so on, following the
        /// level's target list. The same task listed twice gets two keys. Goals that share an id
        /// within one task are merged, so (7, 3) and (7, 2) become one entry, id 7 with num 5.
        /// </summary>
        private Dictionary<int, List<Collection>> getLevelTargetCollection(int level)
        {
            Dictionary<int, List<Collection>> retdic = new Dictionary<int, List<Collection>>();
            LevelConfig lc = ConfigManager.GetLevelConfig(level);
            List<int> targetidList = lc.GetLevelTargets();
            int i = 0;
            foreach (int taskid in targetidList)
            {
                ++i;
                TaskConfig tc = ConfigManager.GetTaskConfig(taskid);
                List<TaskDefine.TaskGoalData> taskList = tc.GetTaskGoalList();
                foreach (TaskDefine.TaskGoalData goal in taskList)
                {
                    int goalid = goal.id;
                    int goalnum = goal.num;
                    // A key is created only when a goal is processed, so a target task with no
                    // goals leaves no key and its number is skipped.
                    if (!retdic.ContainsKey(i))
                    {
                        List<Collection> collectionList = new List<Collection>();
                        retdic.Add(i, collectionList);
                    }
                    bool flag = false;
                    foreach (Collection col in retdic[i])
                    {
                        if (col != null && col.id == goalid)
                        {
                            col.num += goalnum;
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        Collection x = new Collection();
                        x.id = goalid;
                        x.num = goalnum;
                        retdic[i].Add(x);
                    }
                }
            }
            return retdic;
        }
    }
}
