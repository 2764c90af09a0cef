/*
 * Builds the opening run of track blocks for a game. LoadResource preloads resources for four
 * component types. InitTrackBlockStart queues starting blocks on the TrackBlockManager singleton
 * according to the current mission type, then creates or attaches blocks until 30 have been
 * placed. The component registers itself as the static Instance in Awake and clears it in
 * OnDestroy, so other code can reach it through that field only while it is alive. The caller's
 * lastTrackBlock reference is shared through ref and holds the newest block when the method
 * returns.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Track block builder.
/// 轨道段建立控制脚本
/// </summary>
class TrackBlockBuilder : MonoBehaviour
{
    public Transform cacheTransform;
    public Transform parent;
    public GamePlayer player;
    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so it is null whenever no builder exists.
    /// </summary>
    public static TrackBlockBuilder Instance = null;
    /// <summary>
    /// Counts the blocks placed by InitTrackBlockStart; it is reset to 0 on each call and bounds
    /// the loop at 30.
    /// </summary>
    private float trackBlockCount = 0;
    public Dictionary<int, GameObject> trackBlockDic;

    public float MinDistanceBetweenObstacles = 20;
    public float MaxDistanceBetweenObstacles = 40;

    void Awake()
    {
        Instance = this;
        cacheTransform = this.gameObject.transform;
    }

    public void LoadResource()
    {
        EffectUnit.LoadResource();
        ItemBlockRoot.LoadResource();
        TrackBlock.LoadResource();
        GeneralItem.LoadResource();
    }

    /// <summary>
    /// 初始化轨道
    /// </summary>
    public void InitTrackBlockStart(ref TrackBlock lastTrackBlock)
    {
        trackBlockCount = 0;
        if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
        {
            // Traditional mode queues the blocks for the current level and section, then queues
            // the finish block after them.
            TSingleton<TrackBlockManager>.Instance.PushTrackBlock(TSingleton<TrackBlockManager>.Instance.GetTrackBlockInLevel(TSingleton<LevelManager>.Instance.Level, TSingleton<LevelManager>.Instance.CurrentSection));
            TSingleton<TrackBlockManager>.Instance.PushTrackBlock(2102, 6); //插入终点轨道段
        }
        else if (GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE))
        {
            if (GameController.Instance.Tutorial)
            {
                TSingleton<TrackBlockManager>.Instance.PushTrackBlock(TSingleton<TrackBlockManager>.Instance.GetTrackBlockInDifficulty(TSingleton<TrackBlockManager>.Instance.GetDifficultyWithEnvironmenStyle(EnvironmentDefine.EnvironmentStyle.Newbie)[0]));
            }
            else
            {
                // Endless mode outside the tutorial pushes nothing here and lets the manager pick
                // the next difficulty.
                TSingleton<TrackBlockManager>.Instance.SetNextDifficulty(true);
            }
        }
        //pvpmode
        else if (GameController.Instance.IsInGameMode(MissionType.NS_TYPE))
        {
            // PVP mode queues blocks chosen by the PVP map id, which is passed where a difficulty
            // is expected.
            TSingleton<TrackBlockManager>.Instance.PushTrackBlock(TSingleton<TrackBlockManager>.Instance.GetTrackBlockInDifficulty(TSingleton<PVPManager>.Instance.MapId));
        }

        // The track blocks are placed under the scene object named TrackRoot.
        parent = GameObject.Find("TrackRoot").transform;
        while (trackBlockCount < 30)
        {
            // When the caller passes null, the first block is a root built from id 9999, stored as
            // the game's track root, and its estimated length is added to BuildDistance.
            if (lastTrackBlock == null)
            {
                lastTrackBlock = CreateRoot(9999);
                GameController.Instance.trackRoot = lastTrackBlock;
                TSingleton<TrackBlockManager>.Instance.BuildDistance += lastTrackBlock.EstimatedPathLength;
            }
            else if (lastTrackBlock != null)
            {
                // Later passes hand the reference to the manager, which may replace it with the
                // newly attached block.
                TSingleton<TrackBlockManager>.Instance.AttachTrackBlock(ref lastTrackBlock);
            }

            if (player != null)
            {
                // Each placed block is also registered with the player when one is assigned.
                player.ActiveTrackBlock.Add(lastTrackBlock);
            }

            trackBlockCount++;
            // In traditional mode the second block placed is flagged Start. For example, when the
            // caller passes null, the root is block 1 and the first attached block is block 2.
            if (trackBlockCount == 2 && GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
            {
                lastTrackBlock.Start = true;
            }
        }
    }

    /// <summary>
    /// Creates the root.
    /// </summary>
    /// <returns>The root.</returns>
    public TrackBlock CreateRoot(int id)
    {
        // Instantiates the given id with a second argument of 0 and places the result at (-26,
        // 9.5, 0). It returns null when no object is produced.
        GameObject go = TrackBlock.Instantiate(id, 0);
        if (go != null)
        {
            go.transform.position = new Vector3(-26, 9.5f, 0);
            TrackBlock tb = go.GetComponent<TrackBlock>();
            return tb;
        }
        return null;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
