/*
 * Builds the track ahead of the runner one block id at a time. TrackBlockManager, a singleton,
 * holds a main queue and a cache queue of block ids. Callers fill them with the Push overloads,
 * and AttachTrackBlock and AttackCacheTrackBlock drain them, attaching the popped block after the
 * last one and falling back to the flat block when a queue is empty. In endless mode on the Normal
 * style, the main queue is refilled through SetNextDifficulty, which walks the Normal difficulty
 * list once and then cycles its loop subset. Difficulty lists are cached per environment style on
 * first use, and Reset clears queues and counters but not those caches. TrackBlockSegment keeps a
 * separate static table from track style to fixed block-type sequences.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using Assets.Scripts.Config;

class TrackBlockManager : TSingleton<TrackBlockManager>
{
    public const string CLASS_NAME = "TrackBlockManager";
    /// <summary>
    /// Only Init sets this to true, and Reset leaves it as it is; until then
    /// GetTrackBlockDefineFromTrackBlockType returns null.
    /// </summary>
    bool isReady;

    /// <summary>
    /// Running total of EstimatedPathLength over every block attached by AttachTrackBlock; Reset
    /// sets it back to 0.
    /// </summary>
    public float BuildDistance = 0;

    /// <summary>
    /// Ids drained only by AttackCacheTrackBlock, kept apart from the main build queue.
    /// </summary>
    private Queue<int> cacheTrackBlockQuene = new Queue<int>();
    /// <summary>
    /// Main build queue, read in order by AttachTrackBlock; its remaining count also drives the
    /// road boards and the door placed near its end.
    /// </summary>
    private Queue<int> trackBlockQuene = new Queue<int>();

    List<TrackBlockConfig> trackBlockConfigList = null;
    List<TrackBlockSegmentConfig> trackBlockSegmentConfigList = null;
    List<TrackBlockSegmentDifficultyConfig> trackBlockSegmentDifficultyConfigList = null;

    List<TrackBlockTypeDefine> blockTypesLookupArray = null;

    public int LastCloneTrackBlockId = 0;

    /// <summary>
    /// Fallback id attached whenever the queue being read is empty.
    /// </summary>
    public const int FLAT_TRACKBLOCK_ID = 2102;
    public const int BossTransferDoor_TRACKBLOCK_ID = 9991;
    public const int RewardTransferDoor_TRACKBLOCK_ID = 9992;
    /// <summary>
    /// Position in the current difficulty list; -1 means none chosen yet, so the first
    /// SetNextDifficulty call uses index 0.
    /// </summary>
    public int CurrentDifficultyIndex = -1;
    /// <summary>
    /// False while the full Normal difficulty list is walked; once set, SetNextDifficulty reads
    /// only the loop subset, until Reset.
    /// </summary>
    public bool IsDifficultyLoop = false;
    public int DifficultRandomTimes = 0;

    /// <summary>
    /// Per-style cache of difficulty config ids, filled by GetDifficultyWithEnvironmenStyle and
    /// never cleared by Reset.
    /// </summary>
    Dictionary<EnvironmentDefine.EnvironmentStyle, List<int>> difficultyListWithStyle = new Dictionary<EnvironmentDefine.EnvironmentStyle, List<int>>();
    /// <summary>
    /// Per-style cache of the loop-only subset of the list above, filled by
    /// GetLoopDifficultyWithStyle.
    /// </summary>
    Dictionary<EnvironmentDefine.EnvironmentStyle, List<int>> difficultyLoopListWithStyle = new Dictionary<EnvironmentDefine.EnvironmentStyle, List<int>>();
    Dictionary<int, List<TrackBlockSegmentDifficultyConfig>> trackBlockSegmentDiffcultyConfigDic = null;

    public Dictionary<TrackBlockDefine.TrackBlockType, TrackBlockTypeDefine> BlockTypes = null;
    public int TrackBlockBuildCount = 0;
    Dictionary<string, GameObject> prefabDic3D = null;
    /// <summary>
    /// Last difficulty id handed out by the reward or weight-control picker, so the next pick can
    /// differ from it.
    /// </summary>
    int lastRewardDifficultyId = 0;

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

    public Queue<int> CacheTrackBlockQuene { get { return cacheTrackBlockQuene; } }
    /// <summary>
    /// True only when the cache queue holds at least one id.
    /// </summary>
    public bool CacheTrackBlockReady()
    {
        return cacheTrackBlockQuene != null && cacheTrackBlockQuene.Count > 0;
    }

    public void ClearCacheTrackBlockQuene()
    {
        if (cacheTrackBlockQuene != null && cacheTrackBlockQuene.Count > 0)
            cacheTrackBlockQuene.Clear();
    }
    public Queue<int> TrakcBlcokQuene { get { return trackBlockQuene; } }
    public bool TrackBlockQueneReady()
    {
        if (trackBlockQuene != null && trackBlockQuene.Count > 0)
        { return true; }
        return false;
    }

    public void ClearTrackBlockQuene()
    {
        if (trackBlockQuene != null && trackBlockQuene.Count > 0)
            trackBlockQuene.Clear();
    }

    /// <summary>
    /// Returns a new instance cloned from the stored prefab, not the stored prefab itself, or null
    /// when the name is empty or has no entry.
    /// </summary>
    public GameObject GetPrefabWithName(string prefabName)
    {
        if (string.IsNullOrEmpty(prefabName))
            return null;
        GameObject _prefabObj = null;
        prefabDic3D.TryGetValue(prefabName, out _prefabObj);
        if (_prefabObj != null)
            _prefabObj = GameObject.Instantiate(_prefabObj) as GameObject;
        return _prefabObj;
    }

    /// <summary>
    /// Marks the manager ready, then builds the difficulty dictionary from the Tutorial-difficulty
    /// configs only.
    /// </summary>
    public void Init()
    {
        this.IsReady = true;

        trackBlockSegmentDiffcultyConfigDic = new Dictionary<int, List<TrackBlockSegmentDifficultyConfig>>();
        List<TrackBlockSegmentDifficultyConfig> configs = ConfigManager.GetTrackBlockSegmentDifficultyConfigList();
        foreach (var config in configs)
        {
            // Skips null configs and any config whose difficulty is not Tutorial.
            if (config == null || config.difficulty != (int)TrackBlockSegment.SegmentDifficulty.Tutorial)
                continue;

            {
                var key = config.difficulty;
                List<TrackBlockSegmentDifficultyConfig> _tempConfigs = null;
                trackBlockSegmentDiffcultyConfigDic.TryGetValue(config.difficulty, out _tempConfigs);
                // A config gets an entry only when the lookup finds no list; the new one-element
                // list is stored under the config's id.
                if (_tempConfigs == null)
                {
                    _tempConfigs = new List<TrackBlockSegmentDifficultyConfig>();
                    _tempConfigs.Add(config);
                    trackBlockSegmentDiffcultyConfigDic.Add(config.id, _tempConfigs);
                }
            }
        }
    }

    /// <summary>
    /// Returns the builder to a fresh run: both queues are emptied, the difficulty walk restarts at
    /// index -1 in the one-way list, and counters go to 0; the per-style difficulty caches are
    /// kept.
    /// </summary>
    public void Reset()
    {
        trackBlockQuene.Clear();
        cacheTrackBlockQuene.Clear();
        DifficultRandomTimes = 0;
        CurrentDifficultyIndex = -1;
        IsDifficultyLoop = false;
        LastCloneTrackBlockId = 0;
        lastRewardDifficultyId = 0;
        TrackBlock.Count = 0;
        BuildDistance = 0;
    }

    /// <summary>
    /// Pops the next block id, attaches that block after lastBlock and moves lastBlock to the new
    /// block; it may also mark the section end and place signs or items, and it always adds the
    /// block's path length to BuildDistance.
    /// </summary>
    public void AttachTrackBlock(ref TrackBlock lastBlock)
    {
        int trackBlockId = 0;

        // Taken before any refill, so it records whether this block comes from a queue that
        // already held ids; the terminal check below needs that.
        bool needSetTerminal = TrackBlockQueneReady();

        // Only in endless mode on the Normal style, with Normal also next and no tutorial, is an
        // empty queue refilled from the difficulty walk.
        if (!TrackBlockQueneReady() && GameController.Instance != null
            && GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE)
            && TSingleton<EnvironmentManager>.Instance.IsEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Normal)
            && TSingleton<EnvironmentManager>.Instance.NextEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Normal
             && !GameController.Instance.Tutorial)
        {
            // Repeats because one difficulty may yield no block ids; each pass advances the
            // difficulty index.
            do
            {
                SetNextDifficulty();
            }
            while (!TrackBlockQueneReady());
        }

        trackBlockId = TrackBlockQueneReady() == true 
            ? PopTrackBlock() 
            : FLAT_TRACKBLOCK_ID;

        // An id of 0 means nothing to attach; the push methods never enqueue 0.
        if (trackBlockId == 0)
            return;
        // The ref parameter is overwritten here, so the caller's reference becomes null when the
        // attach fails.
        lastBlock = lastBlock.AttachTrackBlock(trackBlockId, 0);
        if (lastBlock == null)
        {
            Log.Error("TrackBlockManager Create Next TrackBlock Failed,Unkonw blockId :" + trackBlockId);
            return;
        }

        // Outside endless Normal play, the block that empties a queue which held ids before this
        // call ends the section.
        if (SceneManager.GetManager.currentSelectMode != MissionType.ENDLESS_TYPE
            || TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle != EnvironmentDefine.EnvironmentStyle.Normal)
        {
            if (needSetTerminal && !TrackBlockQueneReady())
            {
                lastBlock.Terminal = true;

                // In traditional mode with sections still left, the end block gets a SwitchCloud
                // item and the next section's blocks are requested.
                if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE)
                    && LevelManager.Instance.GetCurrentLevelConfig().segments > LevelManager.Instance.CurrentSection)
                {
                    int itemId = ItemManager.Instance.GetItemIdWithType(ItemDefine.ItemType.SwitchCloud);
                    lastBlock.AddGeneralItem(itemId, ConfigManager.GetItemPlaceConfig(itemId).GetPlacePosition(1));

                    LevelManager.Instance.SetNextSectionTrackBlock();
                }
                Log.Info("TrackBlockManager Set TernminalBlcok:" + lastBlock.name);
            }
        }

        // Signs near the queue's end appear in WeightControl style or on a traditional level's
        // final section.
        if (TSingleton<EnvironmentManager>.Instance.IsEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.WeightControl)
            || (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE) && LevelManager.Instance.IsFinallySection()))
            if (TrackBlockQueneReady())
            {
                int nextItemId = 0;
                // Counts are block ids still queued, at the 4-unit block length from
                // GetTrackBlockNumWithDistance: 200 gives 50, 100 gives 25 and 50 gives 13
                // remaining blocks.
                if (trackBlockQuene.Count == GetTrackBlockNumWithDistance(200))
                {
                    ItemManager.Instance.AttachRoadBoard(lastBlock, 2);
                }
                else if (trackBlockQuene.Count == GetTrackBlockNumWithDistance(100))
                {
                    ItemManager.Instance.AttachRoadBoard(lastBlock, 1);
                }
                else if (trackBlockQuene.Count == GetTrackBlockNumWithDistance(50))
                {
                    ItemManager.Instance.AttachRoadBoard(lastBlock, 5);
                }
                // In WeightControl style, the block attached when 6 ids remain also gets a door
                // item.
                if (TSingleton<EnvironmentManager>.Instance.IsEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.WeightControl)
                   && trackBlockQuene.Count == 6)
                {
                    nextItemId = ItemManager.Instance.GetItemIdWithType(ItemDefine.ItemType.Door);

                    if (nextItemId != 0)
                    {
                        lastBlock.AddGeneralItem(nextItemId, TrackBlock.TransformPositionToBlockPosition(
                            lastBlock, ConfigManager.GetItemPlaceConfig(nextItemId).GetPlacePosition(1)));
                    }
                }
            }
        // Adds the path length of the block just attached, so it runs only after a successful
        // attach.
        TrackBlockManager.Instance.BuildDistance += lastBlock.EstimatedPathLength;
    }
    /// <summary>
    /// Like AttachTrackBlock, but reads the cache queue, passes baseBlockId through, and does none
    /// of the terminal, sign or distance work.
    /// </summary>
    public void AttackCacheTrackBlock(ref TrackBlock lastTrack, int baseBlockId)
    {
        int trackBlockId = CacheTrackBlockReady() == true
            ? PopCacheTrackBlock()
            : FLAT_TRACKBLOCK_ID;
        lastTrack = lastTrack.AttachTrackBlock(trackBlockId, baseBlockId);
        if (lastTrack == null)
        {
            Log.Error("TrackBlockManager-> AttackCacheTrackBlock Failed,UnknowId:" + trackBlockId);
        }
    }

    /// <summary>
    /// Dictionary indexing throws KeyNotFoundException for a type that has no entry in BlockTypes.
    /// </summary>
    public TrackBlockTypeDefine GetTrackBlockDefineFromTrackBlockType(TrackBlockDefine.TrackBlockType tbType)
    {
        if (!isReady)
            return null;

        return BlockTypes[tbType];
    }

    /// <summary>
    /// Returns a prefab name for one of the type's variations, or null when the manager is not
    /// ready or the type has no variations.
    /// </summary>
    public string GetPrefabNameFromTrackBlockType(TrackBlockDefine.TrackBlockType tbType)
    {
        TrackBlockTypeDefine typeDefine = GetTrackBlockDefineFromTrackBlockType(tbType);
        if (typeDefine == null)
            return null;

        if (typeDefine.Variations.Count == 0)
        {
            return null;
        }

        int chosenVariation = 0;
        string prefabName = string.Empty;
        int lastChosenVariation = typeDefine.LastChooseVariation;

        // GetVariation gets the previous choice, and the new choice is stored back, so the next
        // call for this type sees it as the previous one.
        chosenVariation = typeDefine.GetVariation(lastChosenVariation, ref prefabName);
        typeDefine.LastChooseVariation = chosenVariation;

        return prefabName;
    }

    /// <summary>
    /// Picks uniformly at random among every define that shares the style of the given block's
    /// define; Random.Range with ints excludes its upper bound.
    /// </summary>
    public TrackBlockDefine.TrackBlockType ChooseNextTrackBlockType(TrackBlock tb)
    {
        TrackBlockDefine.TrackBlockType currentTBType = tb.TrackType;
        TrackBlockDefine.TrackBlockType chosenTBType = TrackBlockDefine.TrackBlockType.None;
        TrackBlockTypeDefine currentTBDefine = GetTrackBlockDefineFromTrackBlockType(currentTBType);

        List<TrackBlockTypeDefine> blcokTypeDefines = GetTrackBlockDefineFromStyle(currentTBDefine.Style);
        TrackBlockTypeDefine nextBlockDefine = blcokTypeDefines[UnityEngine.Random.Range(0, blcokTypeDefines.Count)];

        chosenTBType = nextBlockDefine.BlockType;
        return chosenTBType;
    }

    /// <summary>
    /// Builds a new list on each call by scanning every entry of BlockTypes, skipping null defines.
    /// </summary>
    public List<TrackBlockTypeDefine> GetTrackBlockDefineFromStyle(TrackBlockDefine.TrackBlockStyle style)
    {
        List<TrackBlockTypeDefine> defineList = new List<TrackBlockTypeDefine>();
        foreach (var define in BlockTypes.Values)
        {
            if (define == null)
                continue;
            if (define.Style == style)
            {
                defineList.Add(define);
            }
        }
        return defineList;
    }

    public List<int> GetTrackBlockSegmentWithDifficulty(int difficulty)
    {
        TrackBlockSegmentDifficultyConfig difficultyConfig = null;
        difficultyConfig = ConfigManager.GetTrackBlockSegmentDifficultyConfig(difficulty);
        if (difficultyConfig != null)
        {
            return difficultyConfig.GetTrackBlockSegment();
        }
        return null;
    }

    public List<int> GetTrackBlockTypeWithTrackBlockSegment(int trackBlockSegmentId)
    {
        TrackBlockSegmentConfig config = null;
        config = ConfigManager.GetTrackBlockSegmentConfig(trackBlockSegmentId);
        if (config != null)
        {
            return config.GetBlockTypeOfTrackBlockSegment();
        }
        return null;
    }

    public int GetTrackBlockWithType(int trackBlockType, int currentDifficulty, int lastCloneTrackBlock)
    {
        return 0;
    }

    /// <summary>
    /// Enqueues the same id num times; a zero id or a non-positive num adds nothing.
    /// </summary>
    public void PushTrackBlock(int trackBlockId, int num)
    {
        if (trackBlockQuene != null && trackBlockId != 0 && num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                PushTrackBlock(trackBlockId);
            }
        }
    }

    /// <summary>
    /// Id 0 is never enqueued, because PopTrackBlock uses 0 to mean an empty queue.
    /// </summary>
    public void PushTrackBlock(int trackBlockId)
    {
        if (trackBlockQuene != null && trackBlockId != 0)
        {
            trackBlockQuene.Enqueue(trackBlockId);
        }
    }

    public void PushTrackBlock(List<int> trackBlockIdList)
    {
        if (trackBlockIdList != null && trackBlockIdList.Count > 0)
        {
            foreach (int id in trackBlockIdList)
            {
                PushTrackBlock(id);
            }
        }
    }

    /// <summary>
    /// Returns 0 instead of throwing when the queue is empty.
    /// </summary>
    public int PopTrackBlock()
    {
        if (trackBlockQuene.Count == 0)
            return 0;

        return trackBlockQuene.Dequeue();
    }

    /// <summary>
    /// Same rules as the main-queue overloads: a zero id or a non-positive num adds nothing.
    /// </summary>
    public void PushCacheTrackBlock(int trackBlockId, int num)
    {
        if (cacheTrackBlockQuene != null && trackBlockId != 0 && num > 0)
        {
            for (int i = 0; i < num; i++)
            {
                PushCacheTrackBlock(trackBlockId);
            }
        }
    }

    public void PushCacheTrackBlock(int trackBlockId)
    {
        if (cacheTrackBlockQuene != null && trackBlockId != 0)
        {
            cacheTrackBlockQuene.Enqueue(trackBlockId);
        }
    }
    public void PushCacheTrackBlock(List<int> trackBlockIdList)
    {
        if (trackBlockIdList != null && trackBlockIdList.Count > 0)
        {
            foreach (int id in trackBlockIdList)
            {
                PushCacheTrackBlock(id);
            }
        }
    }

    /// <summary>
    /// Returns 0 when the cache queue is empty.
    /// </summary>
    public int PopCacheTrackBlock()
    {
        if (cacheTrackBlockQuene.Count == 0)
            return 0;

        return cacheTrackBlockQuene.Dequeue();
    }

    /// <summary>
    /// Advances to the next Normal difficulty, expands it into block ids and, by default, appends
    /// them to the main queue; the ids are also returned.
    /// </summary>
    public List<int> SetNextDifficulty(bool needAddToNormalSceneBuildQuene = true)
    {
        List<int> diffList = null;
        int index = CurrentDifficultyIndex + 1;

        if (IsDifficultyLoop)
        {
            diffList = GetLoopDifficultyWithStyle(EnvironmentDefine.EnvironmentStyle.Normal);
            // In loop mode the index wraps. With a loop list of 2 ids, the calls use indexes 0, 1,
            // 0, 1 and so on.
            if (diffList != null && diffList.Count > 0 && index >= diffList.Count)
            {
                index = 0;
            }
        }
        else
        {
            // In the one-way walk over a Normal list of 3 ids, calls from index -1 use 0, 1, 2 and
            // then switch to index 0 of the loop list.
            diffList = GetDifficultyWithEnvironmenStyle(EnvironmentDefine.EnvironmentStyle.Normal);
            // After the one-way list runs out, the index restarts at 0 of the loop list, which the
            // later calls keep to.
            if (diffList != null && diffList.Count > 0 && index >= diffList.Count)
            {
                index = 0;
                IsDifficultyLoop = true;
                diffList = GetLoopDifficultyWithStyle(EnvironmentDefine.EnvironmentStyle.Normal);
            }
        }

        CurrentDifficultyIndex = index;

        var buildIds = GetTrackBlockInDifficulty(diffList[index]);

        if (needAddToNormalSceneBuildQuene)
            PushTrackBlock(buildIds);

        return buildIds;
    }

    /// <summary>
    /// With a difficultyLimit of 0, every non-null config is returned whatever its type; otherwise
    /// the type must match and the config's limit must not exceed difficultyLimit.
    /// </summary>
    public List<int> GetTrackBlockWithType(int trackBlockType, int difficultyLimit)
    {
        List<TrackBlockConfig> configList = ConfigManager.GetTrackBlockConfigList();
        List<int> trackBlockIdList = new List<int>();
        foreach (TrackBlockConfig config in configList)
        {
            if (config == null)
                continue;
            if (difficultyLimit == 0 || (config.blockType == trackBlockType && config.difficultyLimit <= difficultyLimit))
            {
                trackBlockIdList.Add(config.id);
            }
        }
        return trackBlockIdList;
    }

    /// <summary>
    /// Passing 0 as the last id means no id is excluded from the draw.
    /// </summary>
    public int RandomTrackBlockWithType(int trackBlockType, int difficultyLimit)
    {
        return RandomTrackBlockWithType(trackBlockType, difficultyLimit, 0);
    }

    /// <summary>
    /// Returns 0 when no config matches; it draws again while the pick equals the last id and more
    /// than one candidate exists.
    /// </summary>
    public int RandomTrackBlockWithType(int trackBlockType, int difficultyLimit, int lastRandomTrackBlockId)
    {
        List<int> trackBlockIdList = GetTrackBlockWithType(trackBlockType, difficultyLimit);
        if (trackBlockIdList == null || trackBlockIdList.Count == 0)
            return 0;

        int index = trackBlockIdList[UnityEngine.Random.Range(0, trackBlockIdList.Count)];
        while (index != 0 && (index == lastRandomTrackBlockId && trackBlockIdList.Count > 1))
        {
            index = trackBlockIdList[UnityEngine.Random.Range(0, trackBlockIdList.Count)];
        }
        return index;
    }

    /// <summary>
    /// Expands one difficulty config into an ordered list of block ids, or returns null when the
    /// config is missing.
    /// </summary>
    public List<int> GetTrackBlockInDifficulty(int difficultyId)
    {
        TrackBlockSegmentDifficultyConfig config = ConfigManager.GetTrackBlockSegmentDifficultyConfig(difficultyId);
        if (config == null)
        {
            return null;
        }

        int randomTimes = config.randomTimes;
        List<int> blockSegment = config.GetTrackBlockSegment();
        List<int> SegmentOrder = new List<int>();
        List<int> preDiffList = config.GetPreDifficultyList();

        // Each pre-difficulty adds one randomly chosen segment first, so its segments always come
        // before this difficulty's own segments.
        if (preDiffList != null && preDiffList.Count > 0)
        {
            foreach (var preDiff in preDiffList)
            {
                TrackBlockSegmentDifficultyConfig tp = ConfigManager.GetTrackBlockSegmentDifficultyConfig(preDiff);
                if (tp == null)
                    continue;

                List<int> tps = tp.GetTrackBlockSegment();
                if (tps != null && tps.Count > 0)
                {
                    int insertId = tps[CoreUtility.Random(0, tps.Count - 1)];
                    if (insertId != 0)
                    {
                        SegmentOrder.Add(insertId);
                    }
                }
            }
        }
        // Draws randomTimes segments from this difficulty's own list, with repeats allowed; a
        // randomTimes of 0 or less adds none.
        while (randomTimes > 0)
        {
            int randomBlockId = blockSegment[CoreUtility.Random(0, blockSegment.Count - 1)];
            if (randomBlockId != 0)
            {
                SegmentOrder.Add(randomBlockId);
            }
            randomTimes--;
        }
        List<int> returnPlaceBlocks = new List<int>();
        // Each segment id is replaced by its block ids in order, so a difficulty with segments
        // [s1, s2] yields s1's blocks followed by s2's.
        foreach (int target in SegmentOrder)
        {
            TrackBlockSegmentConfig seg = ConfigManager.GetTrackBlockSegmentConfig(target);

            Log.Error("track block, difficultyId = {0}, segmentId = {1}", difficultyId, target);
            if (seg != null)
            {
                List<int> blockList = seg.GetBlockTypeOfTrackBlockSegment();
                returnPlaceBlocks.AddRange(blockList);
            }
        }
        return returnPlaceBlocks;


    }

    /// <summary>
    /// Sections are 1-based: section 1 uses the first difficulty id. The level's difficulty list
    /// must have exactly one entry per segment, or null is returned.
    /// </summary>
    public List<int> GetTrackBlockInLevel(int levelId, int section)
    {
        LevelConfig levelConfig = ConfigManager.GetLevelConfig(levelId);
        if (levelConfig == null)
        {
            return null;
        }
        List<int> diffList = levelConfig.GetBlockDifficultyList();
        if (diffList != null && diffList.Count > 0 && diffList.Count == levelConfig.segments && levelConfig.segments >= section)
        {
            return GetTrackBlockInDifficulty(diffList[section - 1]);
        }
        return null;
    }

    /// <summary>
    /// Picks a random block base id among the configs whose useStyle matches the style, and returns
    /// 0 when the config list is missing or empty.
    /// </summary>
    public int RandomTrackBlock(TrackBlockDefine.TrackBlockStyle style)
    {
        List<BlockBaseConfig> blockBaseConfigList = ConfigManager.GetBlockBaseConfigList();
        if (blockBaseConfigList == null || blockBaseConfigList.Count == 0)
            return 0;

        List<BlockBaseConfig> tempConfigList = new List<BlockBaseConfig>();
        foreach (BlockBaseConfig config in blockBaseConfigList)
        {
            if (config != null && config.useStyle == (int)style)
            {
                tempConfigList.Add(config);
            }
        }
        int tempIndex = CoreUtility.Random(0, tempConfigList.Count - 1);
        if (tempIndex >= 0)
        {
            BlockBaseConfig retConfig = tempConfigList[tempIndex];
            return retConfig.id;
        }
        return 0;
    }

    /// <summary>
    /// The first call for a style scans every difficulty config and caches the matching ids, even
    /// when there are none; later calls return the same cached list object.
    /// </summary>
    public List<int> GetDifficultyWithEnvironmenStyle(EnvironmentDefine.EnvironmentStyle style)
    {
        if (difficultyListWithStyle.ContainsKey(style))
            return difficultyListWithStyle[style];

        List<int> list = new List<int>();
        var configList = ConfigManager.GetTrackBlockSegmentDifficultyConfigList();
        if (configList != null && configList.Count > 0)
        {
            foreach (var config in configList)
            {
                if (config != null && config.environmentType == (int)style)
                {
                    list.Add(config.id);
                }
            }
        }

        difficultyListWithStyle.Add(style, list);
        return difficultyListWithStyle[style];
    }

    /// <summary>
    /// The loop list keeps only ids whose config reports IsLoopDifficulty, in the base list's
    /// order; when the base list is empty it returns null and caches nothing.
    /// </summary>
    public List<int> GetLoopDifficultyWithStyle(EnvironmentDefine.EnvironmentStyle style)
    {
        if (difficultyLoopListWithStyle.ContainsKey(style))
            return difficultyLoopListWithStyle[style];

        List<int> loopList = new List<int>();
        var list = GetDifficultyWithEnvironmenStyle(style);
        if (list != null && list.Count > 0)
        {
            foreach (var diffId in list)
            {
                var config = ConfigManager.GetTrackBlockSegmentDifficultyConfig(diffId);
                if (config != null && config.IsLoopDifficulty())
                {
                    loopList.Add(config.id);
                }
            }

            difficultyLoopListWithStyle.Add(style, loopList);
            return difficultyLoopListWithStyle[style];
        }
        return null;
    }

    /// <summary>
    /// A single reward difficulty is always returned; with more, the draw repeats until it differs
    /// from lastRewardDifficultyId.
    /// </summary>
    public List<int> GetRewardTrackBlockList()
    {
        var list = GetDifficultyWithEnvironmenStyle(EnvironmentDefine.EnvironmentStyle.Reward);
        if (list == null || list.Count == 0)
        {
            Log.Error("TrackBlockManager:GetRewardTrackBlockList null!");
        }

        int id = 0;
        if (list.Count == 1)
        {
            id = list[0];
            lastRewardDifficultyId = id;
            return GetTrackBlockInDifficulty(id);
        }

        do
        {
            id = list[CoreUtility.Random(0, list.Count - 1)];
        } while (id == lastRewardDifficultyId);
        lastRewardDifficultyId = id;
        return GetTrackBlockInDifficulty(id);
    }

    /// <summary>
    /// Uses the same lastRewardDifficultyId as the reward picker, so a pick here avoids whichever
    /// of the two pickers chose last.
    /// </summary>
    public List<int> GetWeightControlTrackBlockList()
    {
        var list = GetDifficultyWithEnvironmenStyle(EnvironmentDefine.EnvironmentStyle.WeightControl);
        if (list == null || list.Count == 0)
        {
            Log.Error("TrackBlockManager:GetWeightControlTrackBlockList null!");
        }

        int id = 0;
        if (list.Count == 1)
        {
            id = list[0];
            lastRewardDifficultyId = id;
            return GetTrackBlockInDifficulty(id);
        }

        do
        {
            id = list[CoreUtility.Random(0, list.Count - 1)];
        } while (id == lastRewardDifficultyId);
        lastRewardDifficultyId = id;
        return GetTrackBlockInDifficulty(id);
    }

    /// <summary>
    /// Rounds distance / 4 up to a whole block count: 50 gives 12.5 and so 13, while 100 gives
    /// exactly 25.
    /// </summary>
    public static int GetTrackBlockNumWithDistance(float distance)
    {
        float tbNum = (distance / 4f);
        int ret = tbNum - (int)tbNum > float.Epsilon ? (int)tbNum + 1 : (int)tbNum;
        return ret;
    }
}

/// <summary>
/// Holds a static table from track style to a fixed sequence of block types, plus a Blocks list on
/// each asset.
/// </summary>
class TrackBlockSegment : UnityEngine.ScriptableObject
{
    public enum SegmentDifficulty
    {
        Tutorial,
        Easy,
        Medium,
        Hard,
        Impossible,
        Max
    };

    static List<SegmentDifficulty> difficultyBySegment = null;

    public List<TrackBlockDefine.TrackBlockType> Blocks;

    static Dictionary<TrackBlockDefine.TrackBlockStyle, List<TrackBlockDefine.TrackBlockType>> segmentTable = null;
    /// <summary>
    /// Builds the table on first read, so callers never see it null.
    /// </summary>
    public static Dictionary<TrackBlockDefine.TrackBlockStyle, List<TrackBlockDefine.TrackBlockType>> SegmentTable
    {
        get
        {
            if (segmentTable == null)
                InitSegmentDic();

            return segmentTable;
        }
    }

    public static void RopewayTrackSegment()
    {
        List<TrackBlockDefine.TrackBlockType> list = new List<TrackBlockDefine.TrackBlockType>();
    }

    public static void RockVillageTrackSegment()
    {
        List<TrackBlockDefine.TrackBlockType> list = new List<TrackBlockDefine.TrackBlockType>();
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraight);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
    }



    public static void LevelEndTrackSegment()
    {
        List<TrackBlockDefine.TrackBlockType> list = new List<TrackBlockDefine.TrackBlockType>();
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dEnd);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dStraightEntrance);
        segmentTable.Add(TrackBlockDefine.TrackBlockStyle.Style_Straight, list);

    }

    /// <summary>
    /// Registers the Slideway sequence: a start block, entrance and straight pieces with curves in
    /// the middle, and an end block.
    /// </summary>
    public static void SlidewayTrackSegment()
    {
        List<TrackBlockDefine.TrackBlockType> list = new List<TrackBlockDefine.TrackBlockType>();
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightStart);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayBambooStraight);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayCurve);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayCurve);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayCurve_L);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayCurve);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraight);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayBambooStraight);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraight);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEntrance);
        list.Add(TrackBlockDefine.TrackBlockType._3dSlidewayStraightEnd);
        segmentTable.Add(TrackBlockDefine.TrackBlockStyle.Style_Slideway, list);
    }

    /// <summary>
    /// Replaces the table with a new empty dictionary and then runs the three builders in turn.
    /// </summary>
    public static void InitSegmentDic()
    {
        segmentTable = new Dictionary<TrackBlockDefine.TrackBlockStyle, List<TrackBlockDefine.TrackBlockType>>();

        //1. Ropeway segment
        RopewayTrackSegment();

        //2. RockVillage
        RockVillageTrackSegment();

        //3. Slideway
        SlidewayTrackSegment();
    }

    /// <summary>
    /// Appends the style's block types to the caller's list, or leaves the list unchanged when the
    /// style has no entry or a null list.
    /// </summary>
    public static void QueueSegmentWithType(TrackBlockDefine.TrackBlockStyle segType, List<TrackBlockDefine.TrackBlockType> queuelist)
    {
        Log.Info("QueueSegmentWithType " + segType);
        if (!SegmentTable.ContainsKey(segType))
        {
            return;
        }
        List<TrackBlockDefine.TrackBlockType> tbTypeList = SegmentTable[segType];
        if (tbTypeList == null)
        {
            return;
        }
        queuelist.AddRange(tbTypeList);
    }

    public static void QueueSegmentWithDifficulty(SegmentDifficulty difficulty, List<TrackBlockDefine.TrackBlockType> queueList)
    {

        List<int> segmentList = new List<int>();
        for (int i = 0; i < 2002; ++i)
        {
            segmentList.Add(i);
        }

        if (segmentList.Count == 0)
        {
            return;
        }


        TrackBlockDefine.TrackBlockStyle target = (TrackBlockDefine.TrackBlockStyle)UnityEngine.Random.Range(0, segmentList.Count);
        QueueSegmentWithType(target, queueList);
    }
}
