using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;

/// <summary>
/// The environment style of a run and what goes with it: the block base the track is built from,
/// the sky, the music and the full-screen effect.
/// A run starts in Normal. In endless mode a special style (Reward, Boss, WeightControl) is asked
/// for with ChangeEnvironmentStyle: it becomes NextEnvironmentStyle and a transfer door block is
/// queued on the track; passing the gate (ChangeToNextEnvironmentStyle) enters it and queues the
/// style's track from the TrackBlockSegmentDifficulty table, ending with a door back to Normal
/// (the boss stage gets its door when the boss leaves). The block base is drawn from the BlockBase
/// table by randomWeight: Normal uses the bases of the Chinese track style (the style GameController
/// starts from), a special stage those of the other 2D track styles; the sky comes from the base's
/// matchSky (by skyRandomWeight).
/// </summary>
class EnvironmentManager : TSingleton<EnvironmentManager>
{
    /// <summary>
    /// Block base of the first block of every run (TrackBlock.Instantiate).
    /// </summary>
    public const int BEGIN_BLOCK_BASE_ID = 1000;

    /// <summary>
    /// The boss GameCameraController brings on (InitBossData(1001, ...)).
    /// </summary>
    public const int BOSS_ID = 1001;

    /// <summary>
    /// Track style of the Normal block bases (BlockBase useStyle).
    /// </summary>
    private const TrackBlockDefine.TrackBlockStyle NORMAL_TRACK_STYLE = TrackBlockDefine.TrackBlockStyle.Style_Chinese;

    private EnvironmentDefine.EnvironmentStyle currentEnvironmentStyle = EnvironmentDefine.EnvironmentStyle.Normal;
    private EnvironmentDefine.EnvironmentStyle nextEnvironmentStyle = EnvironmentDefine.EnvironmentStyle.Normal;
    private EnvironmentDefine.EnvironmentStyleChangeStatus changeStatus = EnvironmentDefine.EnvironmentStyleChangeStatus.Complete;
    private int currentBlockBaseId = BEGIN_BLOCK_BASE_ID;
    private int currentSkyId = 0;
    // Normal's block base and sky, taken back when a special stage ends.
    private int normalBlockBaseId = BEGIN_BLOCK_BASE_ID;
    private int normalSkyId = 0;
    private EffectUnit fullScreenEffect = null;
    // Leaving the boss stage waits for the camera to turn back to the side view.
    private bool returnToNormalOnTurnBack = false;

    public EnvironmentDefine.EnvironmentStyle CurrentEnvironmentStyle
    {
        get { return currentEnvironmentStyle; }
    }

    public EnvironmentDefine.EnvironmentStyle NextEnvironmentStyle
    {
        get { return nextEnvironmentStyle; }
    }

    public EnvironmentDefine.EnvironmentStyleChangeStatus CurrentEnvironmentStyleChangeStatus
    {
        get { return changeStatus; }
    }

    public int CurrentBlockBaseId
    {
        get { return currentBlockBaseId; }
    }

    public int CurrentSkyId
    {
        get { return currentSkyId; }
    }

    /// <summary>
    /// The boss stage has its own music; every other style plays the music of the game mode.
    /// </summary>
    public AudioController.AudioType CurrentAudioType
    {
        get
        {
            if (currentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss)
            {
                return AudioController.AudioType.IngameMusic_Boss;
            }
            return SceneManager.GetManager.CurrentGameModeAudio;
        }
    }

    public bool IsEnvironmentStyle(EnvironmentDefine.EnvironmentStyle style)
    {
        return currentEnvironmentStyle == style;
    }

    public EnvironmentDefine.EnvironmentStyleChangeStatus GetESCSStatus()
    {
        return changeStatus;
    }

    /// <summary>
    /// GameCameraController reports the stages of its turn; a return to Normal asked for during
    /// the boss stage happens once the camera is back (Complete).
    /// </summary>
    public void SetESCSStatus(EnvironmentDefine.EnvironmentStyleChangeStatus status)
    {
        changeStatus = status;
        if (status == EnvironmentDefine.EnvironmentStyleChangeStatus.Complete && returnToNormalOnTurnBack)
        {
            returnToNormalOnTurnBack = false;
            EnterStyle(EnvironmentDefine.EnvironmentStyle.Normal);
        }
    }

    /// <summary>
    /// Back to the state before any run: Normal, nothing pending, the first block base, no sky.
    /// </summary>
    public void Reset()
    {
        currentEnvironmentStyle = EnvironmentDefine.EnvironmentStyle.Normal;
        nextEnvironmentStyle = EnvironmentDefine.EnvironmentStyle.Normal;
        changeStatus = EnvironmentDefine.EnvironmentStyleChangeStatus.Complete;
        currentBlockBaseId = BEGIN_BLOCK_BASE_ID;
        normalBlockBaseId = BEGIN_BLOCK_BASE_ID;
        currentSkyId = 0;
        normalSkyId = 0;
        fullScreenEffect = null;
        returnToNormalOnTurnBack = false;
    }

    /// <summary>
    /// Start of a run: Normal style, a Normal block base and its sky put up at once.
    /// </summary>
    public void InitBeiginEnvironment()
    {
        Reset();
        ChooseBlockBase(EnvironmentDefine.EnvironmentStyle.Normal);
        normalBlockBaseId = currentBlockBaseId;
        normalSkyId = currentSkyId;
        ApplySky(false);
    }

    /// <summary>
    /// Normal ends a special stage at once. A special style is only taken from Normal with nothing
    /// pending, in endless mode outside the tutorial: it is queued behind a transfer door.
    /// </summary>
    public void ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle style)
    {
        if (style == EnvironmentDefine.EnvironmentStyle.Normal)
        {
            nextEnvironmentStyle = EnvironmentDefine.EnvironmentStyle.Normal;
            if (currentEnvironmentStyle != EnvironmentDefine.EnvironmentStyle.Normal)
            {
                EnterStyle(EnvironmentDefine.EnvironmentStyle.Normal);
            }
            return;
        }
        if (currentEnvironmentStyle != EnvironmentDefine.EnvironmentStyle.Normal
            || nextEnvironmentStyle != EnvironmentDefine.EnvironmentStyle.Normal
            || GameController.Instance == null
            || !GameController.Instance.IsInGameMode(MissionType.ENDLESS_TYPE)
            || GameController.Instance.Tutorial)
        {
            return;
        }
        nextEnvironmentStyle = style;
        TrackBlockManager trackBlockManager = TSingleton<TrackBlockManager>.Instance;
        trackBlockManager.ClearTrackBlockQuene();
        trackBlockManager.PushTrackBlock(GetTransferDoorBlockId(style));
    }

    /// <summary>
    /// Passing a transfer gate (or a relive) enters the pending style; inside a special stage the
    /// next style is always Normal.
    /// </summary>
    public void ChangeToNextEnvironmentStyle()
    {
        if (nextEnvironmentStyle == currentEnvironmentStyle)
        {
            if (currentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Normal)
            {
                return;
            }
            nextEnvironmentStyle = EnvironmentDefine.EnvironmentStyle.Normal;
        }
        EnterStyle(nextEnvironmentStyle);
    }

    /// <summary>
    /// The ids of the Sky table usable in the given scene; All asks for every sky.
    /// </summary>
    public List<int> GetSkyInScene(EnvironmentDefine.SkyUseSceneType sceneType)
    {
        List<int> skyIdList = new List<int>();
        foreach (SkyConfig config in ConfigManager.GetSkyConfigList())
        {
            if (config == null)
            {
                continue;
            }
            if (sceneType == EnvironmentDefine.SkyUseSceneType.All
                || config.useScene == (int)sceneType
                || config.useScene == (int)EnvironmentDefine.SkyUseSceneType.All)
            {
                skyIdList.Add(config.id);
            }
        }
        return skyIdList;
    }

    /// <summary>
    /// Shows the ParticleEffects row effectId in the camera's full-screen effect holder, in place of
    /// the one shown before; an id with no row (0) only takes the old one away.
    /// </summary>
    public void PlayFullScreenEffect(int effectId)
    {
        if (fullScreenEffect != null)
        {
            fullScreenEffect.DestroySelf();
            fullScreenEffect = null;
        }
        ParticleEffectsConfig config = ConfigManager.GetParticleEffectsConfig(effectId);
        if (config == null)
        {
            return;
        }
        EffectUnit unit = EffectUnit.AttachEffectUnit(effectId);
        if (unit == null)
        {
            return;
        }
        if (GameCameraController.Instance != null && GameCameraController.Instance.FullScreenEffectContent != null)
        {
            unit.transform.parent = GameCameraController.Instance.FullScreenEffectContent.transform;
        }
        unit.transform.localPosition = config.GetEffectPosition();
        fullScreenEffect = unit;
    }

    /// <summary>
    /// Called by the boss as it leaves: the boss stage ends at the door queued after its track.
    /// </summary>
    public void OnBossLeave()
    {
        if (currentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss)
        {
            TSingleton<TrackBlockManager>.Instance.PushTrackBlock(GetTransferDoorBlockId(EnvironmentDefine.EnvironmentStyle.Boss));
        }
    }

    private void EnterStyle(EnvironmentDefine.EnvironmentStyle style)
    {
        if (style == EnvironmentDefine.EnvironmentStyle.Normal
            && currentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss
            && changeStatus != EnvironmentDefine.EnvironmentStyleChangeStatus.Complete)
        {
            // The camera is still turned towards the boss: it turns back first.
            DestroyBoss();
            changeStatus = EnvironmentDefine.EnvironmentStyleChangeStatus.PerspectiveView;
            returnToNormalOnTurnBack = true;
            return;
        }
        AudioController.AudioType preAudioType = CurrentAudioType;
        EnvironmentDefine.EnvironmentStyle preStyle = currentEnvironmentStyle;
        currentEnvironmentStyle = style;
        nextEnvironmentStyle = EnvironmentDefine.EnvironmentStyle.Normal;
        changeStatus = EnvironmentDefine.EnvironmentStyleChangeStatus.Changing;

        TrackBlockManager trackBlockManager = TSingleton<TrackBlockManager>.Instance;
        trackBlockManager.ClearTrackBlockQuene();
        if (style == EnvironmentDefine.EnvironmentStyle.Normal)
        {
            // The endless track goes on from the difficulty list as blocks are attached.
            currentBlockBaseId = normalBlockBaseId;
            currentSkyId = normalSkyId;
            DestroyBoss();
        }
        else
        {
            if (preStyle == EnvironmentDefine.EnvironmentStyle.Normal)
            {
                normalBlockBaseId = currentBlockBaseId;
                normalSkyId = currentSkyId;
            }
            ChooseBlockBase(style);
            trackBlockManager.PushTrackBlock(GetStyleTrackBlocks(style));
            if (style == EnvironmentDefine.EnvironmentStyle.Boss)
            {
                CreateBoss();
            }
            else
            {
                trackBlockManager.PushTrackBlock(GetTransferDoorBlockId(style));
            }
        }
        ApplySky(true);

        if (AudioController.Instance != null && preAudioType != CurrentAudioType)
        {
            AudioController.Instance.Stop(preAudioType);
            AudioController.Instance.Play(CurrentAudioType);
        }
    }

    private int GetTransferDoorBlockId(EnvironmentDefine.EnvironmentStyle style)
    {
        return style == EnvironmentDefine.EnvironmentStyle.Boss
            ? TrackBlockManager.BossTransferDoor_TRACKBLOCK_ID
            : TrackBlockManager.RewardTransferDoor_TRACKBLOCK_ID;
    }

    /// <summary>
    /// The blocks of one difficulty of the style; empty when the table has none for it.
    /// </summary>
    private List<int> GetStyleTrackBlocks(EnvironmentDefine.EnvironmentStyle style)
    {
        TrackBlockManager trackBlockManager = TSingleton<TrackBlockManager>.Instance;
        List<int> difficultyList = trackBlockManager.GetDifficultyWithEnvironmenStyle(style);
        if (difficultyList == null || difficultyList.Count == 0)
        {
            Log.Error("EnvironmentManager: no track difficulty for style " + style);
            return new List<int>();
        }
        if (style == EnvironmentDefine.EnvironmentStyle.Reward)
        {
            return trackBlockManager.GetRewardTrackBlockList();
        }
        if (style == EnvironmentDefine.EnvironmentStyle.WeightControl)
        {
            return trackBlockManager.GetWeightControlTrackBlockList();
        }
        return trackBlockManager.GetTrackBlockInDifficulty(difficultyList[Random.Range(0, difficultyList.Count)]);
    }

    /// <summary>
    /// Draws the block base of the style by randomWeight and its sky; with no base for the style the
    /// current ones stay.
    /// </summary>
    private void ChooseBlockBase(EnvironmentDefine.EnvironmentStyle style)
    {
        List<BlockBaseConfig> candidates = new List<BlockBaseConfig>();
        List<int> weights = new List<int>();
        foreach (BlockBaseConfig config in ConfigManager.GetBlockBaseConfigList())
        {
            if (config != null && IsBlockBaseOfStyle(config, style))
            {
                candidates.Add(config);
                weights.Add(config.randomWeight);
            }
        }
        if (candidates.Count == 0)
        {
            return;
        }
        BlockBaseConfig chosen = candidates[RandomIndexByWeight(weights)];
        currentBlockBaseId = chosen.id;
        List<int> skyList = chosen.GetMatchSkyList();
        if (skyList != null && skyList.Count > 0)
        {
            currentSkyId = Sky.GetSkyId(chosen);
        }
    }

    private static bool IsBlockBaseOfStyle(BlockBaseConfig config, EnvironmentDefine.EnvironmentStyle style)
    {
        if (style == EnvironmentDefine.EnvironmentStyle.Normal)
        {
            return config.useStyle == (int)NORMAL_TRACK_STYLE;
        }
        return config.useStyle > (int)TrackBlockDefine.TrackBlockStyle._2dStyleStart
            && config.useStyle < (int)TrackBlockDefine.TrackBlockStyle._2dStyleEnd
            && config.useStyle != (int)NORMAL_TRACK_STYLE;
    }

    private static int RandomIndexByWeight(List<int> weights)
    {
        int total = 0;
        foreach (int weight in weights)
        {
            total += Mathf.Max(weight, 0);
        }
        if (total <= 0)
        {
            return Random.Range(0, weights.Count);
        }
        int roll = Random.Range(0, total);
        for (int i = 0; i < weights.Count; i++)
        {
            roll -= Mathf.Max(weights[i], 0);
            if (roll < 0)
            {
                return i;
            }
        }
        return weights.Count - 1;
    }

    /// <summary>
    /// Puts the current sky up, at once at the start of a run, by a fade on a style change.
    /// </summary>
    private void ApplySky(bool smooth)
    {
        if (SkyController.Instance == null || SkyController.Instance.sky == null
            || ConfigManager.GetSkyConfig(currentSkyId) == null)
        {
            return;
        }
        if (smooth)
        {
            SkyController.Instance.sky.ChangeSkySmooth(currentSkyId);
        }
        else
        {
            SkyController.Instance.sky.DoChangeSky(currentSkyId);
        }
    }

    private void CreateBoss()
    {
        if (Boss.Instance != null)
        {
            return;
        }
        GameObject prefab = TSingleton<PrefabManager>.Instance.GetBossPrefab(BOSS_ID);
        GameObject bossObject = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject("Boss");
        if (bossObject.GetComponent<Boss>() == null)
        {
            bossObject.AddComponent<Boss>();
        }
    }

    private void DestroyBoss()
    {
        if (Boss.Instance != null)
        {
            Object.Destroy(Boss.Instance.gameObject);
        }
    }
}
