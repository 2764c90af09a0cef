/*
 * Runs one play session as a scene singleton. Start builds the item stores, resets state and lays
 * the opening track, and Ready later sets the player running. Each frame, Update advances the
 * resume countdown, stops there while paused, and otherwise turns buffered jump and roll requests
 * into player actions and drives the numbered tutorial steps. Pausing sets Time.timeScale to 0 and
 * pauses the player, camera, sky and, in the Boss environment, the boss. Unpausing either restarts
 * all of them at once or runs a three-second countdown on unscaled time first. Collected items
 * feed per-category stores, and coins also fill a meter that switches the Normal environment to
 * Reward.
 */
using Assets.Scripts.Globel;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Config;
using Assets.Scripts.Item;

/// <summary>
/// Other scripts reach this component through the static Instance, which is assigned in Awake. Most
/// state is public and is written from outside as well as here, so a field changed here may also be
/// changed by panel or player code.
/// </summary>
class GameController : MonoBehaviour
{
    /// <summary>
    /// Public name constant. No code in this class reads it.
    /// </summary>
    public const string POSTERS = "Posters";
    /// <summary>
    /// PlayerPrefs key that EndlessTutorialEnd sets to 1 when the endless tutorial is completed.
    /// </summary>
    public const string TUTORIAL_NAME = "Tutorial";
    /// <summary>
    /// 教程结束后的等待时间.
    /// </summary>
    public const float WAIT_TUTORIAL_OVER_DURATION = 1f;

    /// <summary>
    /// GameController instance.
    /// </summary>
    public static GameController Instance;
    /// <summary>
    /// EffectTread
    /// </summary>
    public GameObject effectTread;

    /// <summary>
    /// Input controller for PC.
    /// </summary>
    public GameInputPC inputPC;
    /// <summary>
    /// Input controller for Touch.
    /// </summary>
    public GameInputTouch inputTouch;
    /// <summary>
    /// Current input controller.
    /// </summary>
    private GameInputBase inputBase;
    /// <summary>
    /// Game camera controller.
    /// </summary>
    public GameCameraController _main;

    /// <summary>
    /// GamePlayer controller.
    /// </summary>
    public GamePlayer player;
    /// <summary>
    /// Track block builder.
    /// </summary>
    public TrackBlockBuilder trackBuilder;

    /// <summary>
    /// Static index of the current tutorial step, where -1 means no tutorial. HandleTutorial maps
    /// each value to a handler, and SetNextTurial moves it forward by one. Because it is static,
    /// the value outlives this instance until Reset, EndTutorial or TutorialInit overwrites it.
    /// </summary>
    public static int TutorialId = -1;

    public bool IsTutorialMode;

    public Material TrackBlockAlphaMaterial;
    public Material TrackBlockOpaqueMaterial;
    public bool IsDebugTask = true;
    /// <summary>
    /// Default cull distance.
    /// </summary>
    public float CullDistance = 100f;
    /// <summary>
    /// TrackBlock add count.
    /// </summary>
    public int TrackBlockGrowLengthCount = 50;
    public TrackBlock trackRoot;
    public TrackBlock lastTrackBlock;
    public TrackBlock LastModeSwitchCacheTrackBlock;
    /// <summary>
    /// Determine whether the game is counting down.
    /// </summary>
    public bool IsInCountDown;
    /// <summary>
    /// Time since count down.
    /// </summary>
    public float TimeSinceCountDownStart;
    /// <summary>
    /// Determine whether can count down.
    /// </summary>
    public bool IsStartCountDown;
    /// <summary>
    /// Determine not play this sound effect when 3.
    /// </summary>
    public bool Has3Played;
    /// <summary>
    /// Determine not play this sound effect when 2.
    /// </summary>
    public bool Has2Played;
    /// <summary>
    /// Determine not play this sound effect when 1.
    /// </summary>
    public bool Has1Played;
    /// <summary>
    /// Track block style for current.
    /// </summary>
    private TrackBlockDefine.TrackBlockStyle currentTrackBlockStyle = TrackBlockDefine.TrackBlockStyle.Style_Chinese;
    /// <summary>
    /// Stored through CurrentMode, which writes the field only when the value changes. No logic in
    /// this class branches on it.
    /// </summary>
    private RunMode currentMode = RunMode.DefaultMode;
    /// <summary>
    /// Time since level start.
    /// </summary>
    public float TimeSinceLevelStart = 0;

    /// <summary>
    /// Hold the items that is player collect.
    /// </summary>
    [HideInInspector]
    private Dictionary<ItemDefine.ItemGeneralType, ItemStorage> storageItemDic;

    /// <summary>
    /// Determine whether is pause game.
    /// </summary>
    private bool isPause = false;

    /// <summary>
    /// Determine whether is pause game.
    /// </summary>
    public bool IsPause
    {
        // Returns the raw flag. The flag stays true through the whole resume countdown, because
        // only OnTimeCutDownFinish clears it on the countdown path.
        get { return isPause; }
        set 
        {
            // Only a real change reaches SetPause. Setting false while paused therefore starts the
            // countdown, and setting the value it already has does nothing.
            if (value != isPause)
            {
                SetPause(value);
            }
        }
    }

    public RunMode CurrentMode
    {
        get { return currentMode; }
        set 
        {
            // The guard skips a write of an equal value and has no other effect.
            if (value != currentMode)
            {
                currentMode = value;
            }
        }
    }

    /// <summary>
    /// True while a tutorial runs. HandleTutorial and SetNextTurial both do nothing when it is
    /// false.
    /// </summary>
    public bool Tutorial;
    /// <summary>
    /// Gate that most tip handlers require before they pause and show a tip. Each handler clears it
    /// after firing, so one tip appears per step until SetNextTurial or SetTutorialReady sets it
    /// again.
    /// </summary>
    public bool TutorialReady = false;
    /// <summary>
    /// True while a tutorial tip has paused the game and waits for the player. SetNextTurial
    /// accepts the step as done only while this is set.
    /// </summary>
    public bool IsTutorialHoldPlayerInput;

    /// <summary>
    /// Exposed through PlayerInputEnable. Ready and Reset set it to true, and the input handlers in
    /// this class do not check it.
    /// </summary>
    private bool playerInputEnable;
    
    /// <summary>
    /// 当前教程模式.
    /// </summary>
    private static TutorialType tutorialType;

    /// <summary>
    /// Time since Tutorial over.
    /// </summary>
    public float TimeSinceTutorialOver;

    /// <summary>
    /// 设置游戏速度放大缩小.
    /// </summary>
    /// <param name="scale"> 放大(大于1), 缩小(大于0小于1), 大于等于0. </param>
    public void SetTimeScale(float scale)
    {
        // A negative scale is rejected and leaves Time.timeScale unchanged. Zero is accepted and
        // freezes scaled time, which is how DoPause stops the game.
        if (scale < 0)
        {
            return;
        }
        Time.timeScale = scale;
    }

    /// <summary>
    /// Sorts the current Time.timeScale with a float.Epsilon margin around 1. For example, 1.5
    /// gives Accel, 0 or 0.5 gives Decel, and exactly 1 gives Normal, so a paused game reports
    /// Decel.
    /// </summary>
    public TimeScaleType GetTimeScaleType()
    {
        TimeScaleType type = TimeScaleType.Normal;
        if (Time.timeScale - 1 > float.Epsilon)
        {
            type = TimeScaleType.Accel; 
        }
        else if (Time.timeScale - 1 < -float.Epsilon)
        {
            type = TimeScaleType.Decel;
        }
        return type;
    }

    public bool IsAccelGame()
    {
        // True only for a time scale above 1. Normal and slowed or paused play both return false.
        return GetTimeScaleType() == TimeScaleType.Accel ? true : false;
    }

    /// <summary>
    /// DoUnPause is called with its default argument, so resuming through here always goes through
    /// the three-second countdown, never an instant resume.
    /// </summary>
    private void SetPause(bool pause)
    {
        if (pause)
        {
            DoPause();
        }
        else
        {
            DoUnPause();
        }
    }

    /// <summary>
    /// 暂停时调用.
    /// </summary>
    private void DoPause()
    {
        // The flag is set first. From the next frame, Update pauses all audio and skips input and
        // tutorial handling.
        isPause = true;
        //暂停游戏
        SetTimeScale(0f);
        player.DoPause();
        _main.DoPause();
        // Unlike OnTimeCutDownFinish, this line does not check SkyController.Instance for null, so
        // pausing expects a sky controller in the scene.
        SkyController.Instance.sky.PauseUV();
        // The boss is paused only when it exists and the current environment is Boss. Both
        // conditions are checked again on resume.
        if(Boss.Instance != null && EnvironmentManager.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss)
        {
            Boss.Instance.DoPause();
        }
    }

    /// <summary>
    /// Event when time cut down end.
    /// </summary>
    private void OnTimeCutDownFinish()
    {
        // Ends the resume sequence by undoing everything DoPause did and then restoring normal
        // speed. SetNextTurial reaches this directly through DoUnPause(false), skipping the
        // countdown.
        IsInCountDown = false;
        isPause = false;
        player.UnPause();
        _main.UnPause();
        if (SkyController.Instance != null)
        {
            SkyController.Instance.sky.PlayUV();
        }
        // The time scale returns to exactly 1, so any speed-up or slow-down set before the pause
        // is lost.
        SetTimeScale(1f);
        if (Boss.Instance != null && EnvironmentManager.Instance.CurrentEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Boss)
        {
            Boss.Instance.UnPause();
        }
    }
    
    /// <summary>
    /// With a countdown, this only arms the state. The game stays paused, and HandleCountDown in
    /// later Update calls finishes the resume. Without one, it resumes at once.
    /// </summary>
    public void DoUnPause(bool needTimeCountDown = true)
    {
        if (needTimeCountDown)
        {
            // Starting at 0.1 rather than 0 puts the first display value at floor(4 - 0.1) = 3.
            TimeSinceCountDownStart = 0.1f;
            IsInCountDown = true;
            // The first HandleCountDown call sees this flag, plays the first tick and clears it
            // without advancing the timer.
            IsStartCountDown = true;
            Has3Played = false;
            Has2Played = false;
            Has1Played = false;
        }
        else
        {
            OnTimeCutDownFinish();
        }
    }

    public bool PlayerInputEnable
    {
        get { return playerInputEnable; }
        set { playerInputEnable = value; }
    }

    private void Awake()
    {
        // Assigned in Awake so that Start methods on other objects can already use
        // GameController.Instance.
        Instance = this;
    }

    void Start()
    {
        Log.Info("GameController Start!");
        // Touch input is always the active controller here, and the PC component is disabled, so
        // HandleJump and HandleSlide read the touch flags.
        inputBase = inputTouch;
        inputPC.enabled = false;
        Set3DEffect();
        // The order matters. InitItemStorage has to run before Reset, because Reset reads
        // storageItemDic.Count and would fail on a null dictionary. Reset then rebuilds the stores
        // again.
        TrackBlockBuilder.Instance.LoadResource();
        InitItemStorage();
        GeneralItem.InitItemStorage();
        Reset();
        // StartGame only prepares the environment, tutorial state and opening track. The player
        // starts moving only when Ready is called.
        StartGame();
    }

    /// <summary>
    /// Total coins counted toward the Reward switch. Only AddNormalGoldCollect raises it, and Reset
    /// sets it back to 0.
    /// </summary>
    private int normalGoldCollectCount = 0;
    /// <summary>
    /// Number of 800-coin thresholds already turned into a Reward switch. AddNormalGoldCollect
    /// compares it with the current total divided by 800, so each threshold triggers once.
    /// </summary>
    private int changeRewardIndex = 0;//喜鹊变身 1:第一次;2:第二次;3:第三次。

    /// <summary>
    /// 在dieUI死亡，按ok后。
    /// </summary>
    private void Restart()
    {
        // If the player died while paused, time is restored to 1 here. Otherwise Reset would
        // restore it anyway through SetTimeScale(1f).
        if (isPause)
        {
            isPause = false;
            Time.timeScale = 1;
        }
        // Restarts the current environment's audio track only if it is not already playing, so the
        // track is not restarted from the beginning.
        if (!AudioController.Instance.IsPlaying(EnvironmentManager.Instance.CurrentAudioType))
        {
            AudioController.Instance.Play(EnvironmentManager.Instance.CurrentAudioType);
        }
        // The instance is reached through the static Instance, which is the same object whenever
        // only one controller exists.
        GameController.Instance.Reset();
    }

    /// <summary>
    /// 创建道具仓库.
    /// </summary>
    private void InitItemStorage()
    {
        // A new dictionary replaces the old one, so any ItemStorage objects held by other code no
        // longer receive items.
        storageItemDic = new Dictionary<ItemDefine.ItemGeneralType, ItemStorage>();
        // Integers 1 to 10 are cast to ItemGeneralType, so there are ten stores keyed by those
        // enum values. GetColletionList walks the same range.
        for (int i = 1; i <= 10; i++)
        {
            storageItemDic.Add((ItemDefine.ItemGeneralType)i, ItemStorage.CreateItemStorage((ItemDefine.ItemGeneralType)i));
        }
    }

    /// <summary>
    /// 获取道具仓库.
    /// </summary>
    /// <param name="iGType"> 道具大类. </param>
    /// <returns> 道具仓库. </returns>
    public ItemStorage GetItemStorage(ItemDefine.ItemGeneralType iGType)
    {
        // TryGetValue leaves the value null for a missing category, so callers get null instead of
        // an exception.
        ItemStorage storage = null;
        storageItemDic.TryGetValue(iGType, out storage);
        return storage;
    }

    /// <summary>
    /// 获取道具仓库.
    /// </summary>
    /// <param name="iType"> 道具具体类型. </param>
    /// <returns> 道具仓库. </returns>
    public ItemStorage GetItemStorage(ItemDefine.ItemType iType)
    {
        // Maps the specific item type to its general category and uses the category lookup, so
        // several item types share one store.
        return GetItemStorage(ItemDefine.GetGeneralItemType(iType));
    }

    /// <summary>
    /// 游戏中添加道具.
    /// </summary>
    /// <param name="id"> ID. </param>
    /// <param name="num"> 数量. </param>
    public void AddItem(int id, int num)
    {
        // Coin progress counts only items that were actually stored. A failed add, whether from an
        // unknown id or a missing category, changes nothing.
        bool sucess = AddItemToStorage(id, num);
        if (sucess)
        {
            // The config is fetched a second time, after AddItemToStorage has already rejected a
            // null config, so it is non-null whenever this line runs.
            ItemConfig item = Assets.Scripts.Config.ConfigManager.GetItemConfig(id);
            // Zero or negative amounts, such as removals, are stored but never move the coin
            // meter.
            if (num > 0)
            {
                // All three coin types count one for one toward the meter. CalculateResult, by
                // contrast, weights them 1, 0.1 and 0.01.
                if (item.type == (int)ItemDefine.ItemType.Coins || item.type == (int)ItemDefine.ItemType.CopperCoins ||
                   item.type == (int)ItemDefine.ItemType.SliverCoins)
                {
                    AddNormalGoldCollect(num);
                }
            }
        }
    }
    
    /// <summary>
    /// 将道具添加到仓库.
    /// </summary>
    /// <param name="id"> ID. </param>
    /// <param name="num"> 数量. </param>
    public bool AddItemToStorage(int id, int num)
    {
        // An id with no config returns false before any store is touched.
        ItemConfig item = Assets.Scripts.Config.ConfigManager.GetItemConfig(id);

        if (item == null)
        {
            return false;
        }
        // The config stores the item type as an int, which is cast back to ItemType before the
        // general category is looked up.
        ItemDefine.ItemGeneralType type = ItemDefine.GetGeneralItemType((ItemDefine.ItemType)item.type);
        if (storageItemDic.ContainsKey(type))
        {
            // The store's own AddItem decides success, and AddItem passes that result on
            // unchanged.
            return storageItemDic[type].AddItem(id, num);
        }
        else
        {
            Log.Error("Add Item To ItemStorage Error, StorageItemDic didn't have ItemGeneralType:" + type);
            return false;
        }
    }

    /// <summary>
    /// 获取或设置金币的收集进度.
    /// </summary>
    public int NormalGoldCollectCount
    {
        get { return normalGoldCollectCount; }
        set 
        {
            // Negative values and unchanged values are ignored, so the setter can never make the
            // count negative.
            if (value != normalGoldCollectCount && value >= 0)
            {
                normalGoldCollectCount = value;
            }
        }
    }

    private bool holdToReward = false;
    /// <summary>
    /// Read-only view of holdToReward. No code in this class assigns it, so it keeps its initial
    /// value of false.
    /// </summary>
    public bool HoldToReward { get { return holdToReward; } }
    
    /// <summary>
    /// 普通模式中累积金币.
    /// </summary>
    public void AddNormalGoldCollect(int num = 1)
    {
        // Coins count only while the current and the upcoming environment are both Normal. Coins
        // picked up during Reward or Boss play, or during a pending switch, are not counted.
        if (EnvironmentManager.Instance.IsEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Normal)
            && EnvironmentManager.Instance.NextEnvironmentStyle == EnvironmentDefine.EnvironmentStyle.Normal)
        {
            normalGoldCollectCount += num;
            // The integer division gives how many full blocks of 800 coins have been collected.
            // For example, a total of 850 gives index 1, and 1650 gives 2.
            int progressIndex = (int)((normalGoldCollectCount) * 1.0f / 800f);
            bool isChangeReward = false;
            // Worked example: with 750 coins and changeRewardIndex 0, adding 100 makes the total
            // 850, the index becomes 1, and 0 < 1 switches to Reward and stores 1. Adding 20 more
            // later gives 870, the index stays 1, and no new switch happens.
            if (changeRewardIndex < progressIndex)
            {
                changeRewardIndex = progressIndex;
                //变身为Reward.
                EnvironmentManager.Instance.ChangeEnvironmentStyle(EnvironmentDefine.EnvironmentStyle.Reward);
                isChangeReward = true;
            }

            // On a switch the bar is shown full. Otherwise it shows the remainder within the
            // current block, so 870 coins gives 70 / 800 = 0.0875.
            float progress = (isChangeReward) ? 1 : (normalGoldCollectCount % 800) * 1.0f / 800f;
            UpdateGoldCollectProgress(progress);
        }
    }

    /// <summary>
    /// 金币收集进度条更新.
    /// </summary>
    /// <param name="progress"> 金币收集进度, 范围[0 - 1]. </param>
    public void UpdateGoldCollectProgress(float progress)
    {
        // The in-game panel may not exist, for example before it is created, so updates are
        // dropped then.
        if (InGamePanel.Instance != null)
        {
            InGamePanel.Instance.UpdateGoldCollectProgress(progress);
        }
    }

    /// <summary>
    /// 收集金币进度淡出.
    /// </summary>
    public void OnDoGoldCollectProgressFadeAnim()
    {
    }

    /// <summary>
    /// 收集金币进度显示/隐藏.
    /// </summary>
    /// <param name="visible"> 收集金币进度显示, 收集金币进度隐藏. </param>
    public void ShowGoldCollectProgress(bool visible = true)
    {
        if(visible)
        {
            // The meter can be shown only in endless mode. A request to show it in any other mode
            // becomes a hide.
            if(SceneManager.GetManager.currentSelectMode != MissionType.ENDLESS_TYPE)
            {
                visible = false;
            }
        }
        if (InGamePanel.Instance != null)
        {
            InGamePanel.Instance.ShowGoldCollectProgress(visible);
        }
    }

    /// <summary>
    /// 获得收藏品列表.
    /// </summary>
    /// <returns> 收藏品列表. </returns>
    public List<Collection> GetColletionList()
    {
        // Flattens every store into one list of id and count pairs. Each store's ItemDic maps to
        // inner dictionaries of item id to amount, and each inner entry becomes one Collection.
        List<Collection> list = new List<Collection>();
        ItemStorage storage = null;
        Collection sendCollection = null;
        for (int i = 1; i <= 10; i++)
        {
            // Categories with no store, a null store or a null ItemDic are skipped, so an empty
            // session returns an empty list.
            if (storageItemDic.TryGetValue((ItemDefine.ItemGeneralType)i, out storage) && storage != null && storage.ItemDic != null)
            {
                foreach (Dictionary<int, int> dic in storage.ItemDic.Values)
                {
                    foreach (KeyValuePair<int, int> kvp in dic)
                    {
                        sendCollection = new Collection();
                        sendCollection.id = kvp.Key;
                        sendCollection.num = kvp.Value;
                        list.Add(sendCollection);
                        Log.Info("Add id :" + sendCollection.id + ",num :" + sendCollection.num);
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 3D效果.
    /// </summary>
    private void Set3DEffect()
    {
        // The whole device write runs inside the try, so a missing directory, a denied open or an
        // I/O error is logged and Start continues.
        try
        {
            string path = "sys/devices/platform/" + "rk30_i2c.2" + "/i2c-2/2-0058";
            string findPath = "fj301_reg";

            string resultPath = string.Empty;
            // Lists the directory and takes the first entry whose full path contains the search
            // text. If nothing matches, or the directory is missing, only an error is logged.
            if (System.IO.Directory.Exists(path))
            {
                string[] dirs = System.IO.Directory.GetFileSystemEntries(path);
                for (int i = 0; i < dirs.Length; i++)
                {
                    if (dirs[i].Contains(findPath))
                    {
                        resultPath = dirs[i];
                        break;
                    }
                }
            }
            if (string.IsNullOrEmpty(resultPath))
            {
                Log.Error("File Not Found Path : " + path + "/" + findPath);
                return;
            }

            // FileMode.Open requires the entry to exist already. A single "c" is then written to
            // it, and closing the writer flushes it and closes the stream.
            FileStream stream = new FileStream(resultPath, FileMode.Open);
            StreamWriter writer = new StreamWriter(stream);
            writer.Write("c");
            writer.Close();
        }
        catch (Exception e)
        {
            Log.Error(e.ToString());
        }
    }

    /// <summary>
    /// 游戏开始.
    /// </summary>
    public void StartGame()
    {
        //初始化Enviroment
        EnvironmentManager.Instance.InitBeiginEnvironment();
        // TutorialInit runs before the track and level managers are reset and before the first
        // track is built, so Tutorial and TutorialId already hold this session's values when they
        // run.
        TutorialInit();
        //初始化TrackBlockManager
        TrackBlockManager.Instance.Reset();
        //初始化LevelManager
        LevelManager.Instance.Reset();
        //创建起始TrackBlock路1
        CreateInitiaTrack();
    }

	/// <summary>
	/// 游戏结算界面播分结束后, 调用游戏对局继续.
	/// </summary>
	public void Ready()
	{
		//玩家角色开始运动状态
		if (GamePlayer.Instance != null)
		{
			// The status is set first and Run is called in a second null-checked block, so the
			// player is Running before Run executes.
			GamePlayer.Instance.Status = GamePlayer.PlayerStatus.Running;
		}
		//玩家角色开始运动
		if (GamePlayer.Instance != null)
		{
            GamePlayer.Instance.Run();
            // Starts the effect by name with the flag true at the zero vector. It is turned on
            // each time Ready runs.
            GamePlayer.Instance.PlayEffect(GamePlayer.EffectType.PiaoDai, true, Vector3.zero);
		}
        // IsNormalGame requires player login mode and no active tutorial, so tutorial runs never
        // use stored props.
        if (IsNormalGame())
        {
            //使用道具
            PropsStoreManager.Instance.UsePropItem(SceneManager.GetManager.currentSelectMode, 1);
        }
	    // GameCameraController.Instance, SkyController.Instance and PetManager.Instance are used
	    // without null checks, so Ready expects all three to exist.
	    GameCameraController.Instance.EnableFullScreenEffect(true);
        SkyController.Instance.sky.PlayUV();
        // Goes through the mode check, so outside endless mode this call hides the meter instead
        // of showing it.
        ShowGoldCollectProgress(true);
        playerInputEnable = true;

        PetManager.Instance.CreatePet();
	}
    /// <summary>
    /// 恢复到初始状态.
    /// </summary>
	public void Reset()
	{
		// The flag is cleared directly, without DoUnPause, so no countdown runs and the player,
		// camera and sky are not un-paused here.
		isPause = false;
		SetTimeScale(1f);
		// The clear is followed by a fresh InitItemStorage anyway, so the net effect is a new
		// dictionary with ten empty stores.
		if (storageItemDic.Count != 0)
		{
			storageItemDic.Clear();
		}
		InitItemStorage();
        // Clears the tutorial state but not the static tutorialType, so a type set by
        // StartTutorial is still used by the next TutorialInit.
        TutorialId = -1;
        Tutorial = false;
        IsTutorialHoldPlayerInput = false;
		trackRoot = null;
		// The track style returns to Chinese on every reset, whatever the previous run used.
		currentTrackBlockStyle = TrackBlockDefine.TrackBlockStyle.Style_Chinese;

		EnvironmentManager.Instance.Reset();
		changeRewardIndex = 0;
		normalGoldCollectCount = 0;
		playerInputEnable = true;
	}
    /// <summary>
    /// Compares against the static pending type. TutorialInit sets that type back to None, so after
    /// StartGame this is true only for None unless StartTutorial has been called again.
    /// </summary>
    public bool isTutorialTYpe(TutorialType typr)
    {
        return tutorialType == typr;
    }
    /// <summary>
    /// Start Tutorial.
    /// </summary>
    /// <param name="tType"> 使用教程类型. </param>
    public static void StartTutorial(TutorialType tType)
    {
        // Static so that it can be set before a controller exists, for example just before a scene
        // starts. TutorialInit reads it once and then clears it.
        tutorialType = tType;
    }

    /// <summary>
    /// 通过tutorial类型,初始化tutorial.
    /// </summary>
    public void TutorialInit()
    {
        // Turns the pending type into a starting step. Endless starts at 0 and is ready at once,
        // Level1 at 100, Level2 at 8, Level3 at 14 and Level4 at 19. Level3 and Level4 keep
        // whatever TutorialReady already held.
        switch (tutorialType)
        {
            case TutorialType.Endless:
                Tutorial = true;
                TutorialReady = true;
                TutorialId = 0;
                break;
            case TutorialType.Level1:
                Tutorial = true;
                TutorialReady = false;
                TutorialId = 100;
                break;
            case TutorialType.Level2:
                Tutorial = true;
                TutorialReady = false;
                TutorialId = 8;
                break;
            case TutorialType.Level3:
                Tutorial = true;
                TutorialId = 14;
                break;
            case TutorialType.Level4:
                Tutorial = true;
                TutorialId = 19;
                break;
            default:
                Tutorial = false;
                TutorialId = -1;
                TutorialReady = false;
                break;
        }
        // The type is used once. Without this reset, every later StartGame would restart the same
        // tutorial.
        tutorialType = TutorialType.None;
    }

    public void SetTutorialReady()
    {
        // Lets outside code open the gate for steps that SetNextTurial leaves closed, such as 8,
        // 10, 14, 16 and 17, or 100 to 104.
        TutorialReady = true;
    }

    public void EndlessTutorialEnd()
    {
        // The completion flag is saved immediately with PlayerPrefs.Save, so it survives even if
        // the app is closed right after.
        PlayerPrefs.SetInt(TUTORIAL_NAME, 1);
        PlayerPrefs.Save();
		EndTutorial();
		if (GamePlayer.Instance != null)
		{
            // Marking the player Dead stops HandleJump and HandleSlide from acting before the main
            // menu handler takes over.
            GamePlayer.Instance.Status = GamePlayer.PlayerStatus.Dead;
		}
        PanelManager.Instance.ShowPanel<InGamePanel>(PanelType.InGamePanel);
        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.MainMenuHandler);
    }

    public void EndTutorial()
    {
        // Clears the pending type, the active flag and the step id together, so neither
        // HandleTutorial nor SetNextTurial does anything afterward.
        tutorialType = TutorialType.None;
        Tutorial = false;
        TutorialId = -1;
    }

    void Update()
    {
        // The countdown runs before the pause check because isPause stays true until it finishes.
        // Moving it below the early return would leave the game paused forever after any countdown
        // resume.
        if (IsInCountDown)
        {
            HandleCountDown();
        }
        if (isPause)
        {
            // Audio is paused on every paused frame, including countdown frames, and nothing in
            // this class resumes it. The countdown tick is started with Play before this line in
            // the same frame.
            AudioController.Instance.PauseAll();
            return;
        }

        // The input controller updates first, so the jump and roll flags it sets are used in the
        // same frame.
        HandleInputController();
        HandleJump();
        HandleSlide();
        // Tutorial checks run after movement, so a tip that pauses the game takes effect in the
        // next frame's early return.
        HandleTutorial();
    }

    void OnApplicationPause()
    {
        Log.Error("Enter OnApplicationPause");
        // During loading, time is frozen and the in-game pause panel is not opened.
        if(PanelManager.Instance.IsPanelActive(PanelType.LoadingPanel))
        {
            Time.timeScale = 0;
            return;
        }

        // Opens the pause panel only for a running player. Already paused, Dead and WaitToDie
        // states are left alone so a death sequence is not interrupted.
        if (isPause == false && player != null && player.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead) == false
            && player.IsPlayerInStatus(GamePlayer.PlayerStatus.WaitToDie) == false)
        {
            InGamePanel.Instance.OnPauseClicked();
        }
    }

    void OnApplicationFocus()
    {
    }

    private void HandleInputController()
    {
        if (inputBase == null && player == null)
        {
            return;
        }
        // Calls the active controller's update method, where jump and roll requests are produced
        // as flags.
        inputBase.update();
    }

    public void HandleTutorial()
    {
        // Each frame, dispatches on the current step number. Steps 0 to 7 belong to the endless
        // tutorial, 8 to 13 to the second level, 14 to 18 to the third, 19 and 20 to the fourth,
        // and 100 to 111 to the first level's jump and slide tips.
        if (GamePlayer.Instance != null && Tutorial && TutorialId >= 0)
        {
            switch (TutorialId)
            {
                //无尽模式难度0.
                case 0:
                    HandleHangingBlockTutorial();
                    break;
                //无尽模式教程.
                case 100:
                case 105:
                case 106:
                case 107:
                    HandleEndlessJumpTutorial();
                    break;
                case 101:
                case 108:
                case 109:
                case 110:
                    HandleEndlessSlideTutorial();
                    break;
                case 1:
                    HandleSingleJumpTutorial();
                    break;
                case 2:
                case 102:
                    HandleDoubleJump1Tutorial();
                    break;
                case 3:
                case 103:
                    HandleDoubleJump2Tutorial();
                    break;
                case 4:
                    HandleSweetCollectTutorial();
                    break;
                case 5:
                    HandleObstacleDestroyTutorial();
                    break;
                case 6:
                    HandleFuritCollectTutorial();
                    break;
                case 104:
                case 111:
                    HandleItemCollectTutorial();
                    break;
                case 7:
                    // Uses scaled deltaTime, so the wait does not advance while the game is
                    // paused. With WAIT_TUTORIAL_OVER_DURATION at 1, the fade starts one running
                    // second after step 7 begins.
                    TimeSinceTutorialOver += Time.deltaTime;
                    if (TimeSinceTutorialOver >= WAIT_TUTORIAL_OVER_DURATION)
                    {
                        // EndlessTutorialEnd is passed as the callback, so saving completion and
                        // going to the main menu wait until the panel fade has finished.
                        InGamePanel.Instance.DoIngamePanelFadeOut(EndlessTutorialEnd);
                    }
                    break;
                //闯关模式第二关教程.
                case 8:
                    HandleWelcomeTutorial();
                    break;
                case 9:
                    HandleScoreTutorial();
                    break;
                case 10:
                    HandleItemCollectTutorial();
                    break;
                case 11:
                    HandleCollectTargetTutorial();
                    break;
                case 12:
                    HandleDistanceWithTerminalTutorial();
                    break;
                //闯关模式第三关教程.
                case 14:
                    HandleTempratureUITutorial();
                    break;
                case 15:
                    HandleCollectTargetTutorial();
                    break;
                case 16:
                    HandleTempratureChangeTutorial();
                    break;
                case 17:
                    HandleTempratureFitTutorial();
                    break;
                case 13:
                case 18:
                case 20:
                    // These ids end their tutorial as soon as they are reached, so a run that
                    // advances to 13, 18 or 20 stops tutorial handling.
                    EndTutorial();
                    break;
                //闯关模式第四关教程.
                case 19:
                    HandleNoodlesCollectTipsTutorial();
                    break;
                default:
                    break;
            }
        }
    }

    public void HandleSingleJumpTutorial()
    {
        if (GamePlayer.Instance != null && GamePlayer.Instance.ActiveTrackBlock != null)
        {
            // Checks every active block with a pending tutorial flag. Clearing the flag after the
            // tip makes it fire once per block, and this step does not check TutorialReady.
            foreach (var block in GamePlayer.Instance.ActiveTrackBlock)
            {
                float distance = 0f;
                if (block != null && block.Tutorial)
                {
                    distance = CoreUtility.DistanceInTwoPointsWithDirection(player.CacheTransform.position, block.CacheTransform.position, player.currentDirection);
                    // The distance must be strictly between 0 and 3.5, as measured by
                    // CoreUtility.DistanceInTwoPointsWithDirection along the player's current
                    // direction.
                    if (distance > 0 && distance < 3.5f)
                    {
                        SetPause(true);
                        if (InGamePanel.Instance != null)
                        {
                            bool isSetRollHigh = SystemSettingsPanel.systemData.isNormalOperation ? true : false;
                            // Which button is highlighted depends on the control setting. With
                            // isNormalOperation true, jump is highlighted and roll is not.
                            // Otherwise the two buttons are swapped.
                            InGamePanel.Instance.SetRollBtnHightlight(!isSetRollHigh);
                            InGamePanel.Instance.SetJumpBtnHightlight(isSetRollHigh);
                        }
                        // The blinking target follows the same choice, using the button's UIButton
                        // tween target rather than the button object itself.
                        GameObject showTwinkeObj = SystemSettingsPanel.systemData.isNormalOperation ?
                            InGamePanel.Instance.jumpBtn.GetComponent<UIButton>().tweenTarget : InGamePanel.Instance.rollBtn.GetComponent<UIButton>().tweenTarget;

                        InGamePanel.Instance.ShowGuideTips(TutorialId, true, showTwinkeObj, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                        // This flag is what lets SetNextTurial advance once the player responds to
                        // the tip.
                        IsTutorialHoldPlayerInput = true;
                        block.Tutorial = false;
                    }
                }
            }
        }
    }

    public void HandleHangingBlockTutorial()
    {
        // Fires when the block the player is on has a pending tutorial flag and the step is ready.
        // The block flag is left set here, and SetNextTurial clears it when the step advances.
        if (GamePlayer.Instance != null && GamePlayer.Instance.CurrentTrackBlock != null && GamePlayer.Instance.CurrentTrackBlock.Tutorial && TutorialReady)
        {
            SetPause(true);
            // The opposite mapping to the jump tips: roll is the target and highlight when
            // isNormalOperation is true, and jump is otherwise.
            GameObject showTwinkObj = SystemSettingsPanel.systemData.isNormalOperation ? InGamePanel.Instance.rollBtn.GetComponent<UIButton>().tweenTarget : InGamePanel.Instance.jumpBtn.GetComponent<UIButton>().tweenTarget;

            if (InGamePanel.Instance != null)
            {
                bool isSetRollHigh = SystemSettingsPanel.systemData.isNormalOperation ? true : false;
                InGamePanel.Instance.SetRollBtnHightlight(isSetRollHigh);
                InGamePanel.Instance.SetJumpBtnHightlight(!isSetRollHigh);
            }
            InGamePanel.Instance.ShowGuideTips(TutorialId, true, showTwinkObj, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleEndlessJumpTutorial()
    {
        if (GamePlayer.Instance != null)
        {
            // Repeats the dispatcher's id check, so the method has no effect if it is called
            // directly for another step.
            if (TutorialId == 100 || TutorialId == 105 || TutorialId == 106 || TutorialId == 107)
            {
                if (TutorialReady)
                {
                    SetPause(true);
                    // Starts with the jump button object itself rather than its tween target, and
                    // switches to the roll button when the control setting is swapped.
                    GameObject showTwinkObj = InGamePanel.Instance.jumpBtn;
                    if (InGamePanel.Instance != null)
                    {
                        bool isSetRollHigh = SystemSettingsPanel.systemData.isNormalOperation ? true : false;
                        InGamePanel.Instance.SetRollBtnHightlight(!isSetRollHigh);
                        InGamePanel.Instance.SetJumpBtnHightlight(isSetRollHigh);
						if (!isSetRollHigh)
						{
							showTwinkObj = InGamePanel.Instance.rollBtn;
						}
                    }
                    InGamePanel.Instance.ShowGuideTips(TutorialId, true, showTwinkObj, Vector3.down * -150f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                    IsTutorialHoldPlayerInput = true;
                    TutorialReady = false;
                    if (TutorialId != 17)
                    {
                        // Tutorial is cleared after this tip, so HandleTutorial stops dispatching
                        // and SetNextTurial's guard fails until something sets Tutorial again.
                        Tutorial = false;
                    }
                }
            }

        }
    }

    public void HandleEndlessSlideTutorial()
    {
        if (GamePlayer.Instance != null)
        {
            // The slide version of the tip. Roll is the default target, jump is used when controls
            // are swapped, and like the jump tip it clears Tutorial afterward.
            if (TutorialId == 101 || TutorialId == 108 || TutorialId == 109 || TutorialId == 110)
            {
                if (TutorialReady)
                {
                    SetPause(true);
                    GameObject showTwinkObj = InGamePanel.Instance.rollBtn;
                    if (InGamePanel.Instance != null)
                    {
                        bool isSetRollHigh = SystemSettingsPanel.systemData.isNormalOperation ? true : false;
                        InGamePanel.Instance.SetRollBtnHightlight(isSetRollHigh);
                        InGamePanel.Instance.SetJumpBtnHightlight(!isSetRollHigh);	
						if (!isSetRollHigh)
						{
							showTwinkObj = InGamePanel.Instance.jumpBtn;
						}
                    }
                    InGamePanel.Instance.ShowGuideTips(TutorialId, true, showTwinkObj, Vector3.down * -150f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                    IsTutorialHoldPlayerInput = true;
                    TutorialReady = false;
                    Tutorial = false;
                }
            }
        }
    }

    public void HandleDoubleJump1Tutorial()
    {
        // Like the single jump tip, but it needs TutorialReady and uses a shorter window of 0 to
        // 2.5. It leaves block.Tutorial set, and SetNextTurial clears it later on the current
        // block.
        if (GamePlayer.Instance != null && GamePlayer.Instance.ActiveTrackBlock != null && TutorialReady)
        {
            foreach (var block in GamePlayer.Instance.ActiveTrackBlock)
            {
                float distance = 0f;
                if (block != null && block.Tutorial)
                {
                    distance = CoreUtility.DistanceInTwoPointsWithDirection(player.CacheTransform.position, block.CacheTransform.position, player.currentDirection);
                    if (distance > 0 && distance < 2.5)
                    {
                        SetPause(true);
                        if (InGamePanel.Instance != null)
                        {
                            bool isSetRollHigh = SystemSettingsPanel.systemData.isNormalOperation ? true : false;
                            InGamePanel.Instance.SetRollBtnHightlight(!isSetRollHigh);
                            InGamePanel.Instance.SetJumpBtnHightlight(isSetRollHigh);
                        }
                        GameObject showTwinkeObj = SystemSettingsPanel.systemData.isNormalOperation ?
                            InGamePanel.Instance.jumpBtn.GetComponent<UIButton>().tweenTarget : InGamePanel.Instance.rollBtn.GetComponent<UIButton>().tweenTarget;

                        InGamePanel.Instance.ShowGuideTips(TutorialId, true, showTwinkeObj, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                        IsTutorialHoldPlayerInput = true;
                        TutorialReady = false;
                    }
                }
            }
        }
    }

    public void HandleDoubleJump2Tutorial()
    {
        // Fires at the first ready frame where the player is falling, which is the point in a jump
        // where a second jump can be taught.
        if (GamePlayer.Instance != null && TutorialReady && GamePlayer.Instance.IsFallingDown())
        {
            SetPause(true);
            if (InGamePanel.Instance != null)
            {
                // Step 103 also sets TurtorialJumpContinue on the panel. Step 3 does not.
                if (TutorialId == 103)
                {
                    InGamePanel.Instance.TurtorialJumpContinue = true;
                }
                bool isSetRollHigh = SystemSettingsPanel.systemData.isNormalOperation ? true : false;
                InGamePanel.Instance.SetRollBtnHightlight(!isSetRollHigh);
                InGamePanel.Instance.SetJumpBtnHightlight(isSetRollHigh);
            }
            GameObject showTwinkeObj = SystemSettingsPanel.systemData.isNormalOperation ?
                InGamePanel.Instance.jumpBtn.GetComponent<UIButton>().tweenTarget : InGamePanel.Instance.rollBtn.GetComponent<UIButton>().tweenTarget;
            InGamePanel.Instance.ShowGuideTips(TutorialId, true, showTwinkeObj, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleSweetCollectTutorial()
    {
        if (GamePlayer.Instance != null && GamePlayer.Instance.ActiveTrackBlock != null && TutorialReady)
        {
            foreach (var block in GamePlayer.Instance.ActiveTrackBlock)
            {
                float distance = 0f;
                if (block != null && block.Tutorial)
                {
                    distance = CoreUtility.DistanceInTwoPointsWithDirection(player.CacheTransform.position, block.CacheTransform.position, player.currentDirection);
                    // A wider window of 0 to 8 than the jump tips, since the target is an item and
                    // not a gap.
                    if (distance > 0 && distance < 8f)
                    {
                        SetPause(true);
                        // Points at the block's first general item, so a block flagged for this
                        // step must have at least one item in GeneralItemList.
                        InGamePanel.Instance.ShowGuideTips(TutorialId, false, block.GeneralItemList[0].CacheGameObject, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                        IsTutorialHoldPlayerInput = true;
                        TutorialReady = false;
                        block.Tutorial = false;
                    }
                }
            }
        }
    }

    public void HandleObstacleDestroyTutorial()
    {
        if (GamePlayer.Instance != null && GamePlayer.Instance.ActiveTrackBlock != null && TutorialReady)
        {
            foreach (var block in GamePlayer.Instance.ActiveTrackBlock)
            {
                float distance = 0f;
                if (block != null && block.Tutorial)
                {
                    distance = CoreUtility.DistanceInTwoPointsWithDirection(player.CacheTransform.position, block.CacheTransform.position, player.currentDirection);
                    if (distance > 0 && distance < 8f)
                    {
                        SetPause(true);
                        // Same pattern as the sweet tip. The first item on the flagged block is
                        // the arrow's target, and the block flag is cleared so the tip shows once.
                        InGamePanel.Instance.ShowGuideTips(TutorialId, false, block.GeneralItemList[0].CacheGameObject, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                        IsTutorialHoldPlayerInput = true;
                        TutorialReady = false;
                        block.Tutorial = false;
                    }
                }
            }
        }
    }

    public void HandleFuritCollectTutorial()
    {
        if (GamePlayer.Instance != null && GamePlayer.Instance.ActiveTrackBlock != null && TutorialReady)
        {
            foreach (var block in GamePlayer.Instance.ActiveTrackBlock)
            {
                float distance = 0f;
                if (block != null && block.Tutorial)
                {
                    distance = CoreUtility.DistanceInTwoPointsWithDirection(player.CacheTransform.position, block.CacheTransform.position, player.currentDirection);
                    if (distance > 0 && distance < 8f)
                    {
                        SetPause(true);
                        // The same pattern again for fruit. Only TutorialId changes the text that
                        // ShowGuideTips presents.
                        InGamePanel.Instance.ShowGuideTips(TutorialId, false, block.GeneralItemList[0].CacheGameObject, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                        IsTutorialHoldPlayerInput = true;
                        TutorialReady = false;
                        block.Tutorial = false;
                    }
                }
            }
        }
    }

    public void HandleWelcomeTutorial()
    {
        if (TutorialReady)
        {
            SetPause(true);
            if (InGamePanel.Instance != null)
            {
                // Passing a null target with an arrow shows a general message not tied to any
                // object. TutorialReady is cleared even if the panel is missing.
                InGamePanel.Instance.ShowGuideTips(TutorialId, true, null, Vector3.up * 180f, 60f, InGamePanel.GuideArrowDirection.Bottom);
            }
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleItemCollectTutorial()
    {
        if (TutorialReady)
        {
            SetPause(true);
            if (InGamePanel.Instance != null)
            {
                // No target and a zero offset. This handler serves steps 10, 104 and 111.
                InGamePanel.Instance.ShowGuideTips(TutorialId, true, null, Vector3.zero, 60f, InGamePanel.GuideArrowDirection.Bottom);
            }
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleScoreTutorial()
    {
        if (TutorialReady)
        {
            SetPause(true);
            if (InGamePanel.Instance != null)
            {
                // Points up at the adventure score widget from a fixed offset below and to the
                // left.
                InGamePanel.Instance.ShowGuideTips(TutorialId, true, InGamePanel.Instance.AdventureScore.gameObject
                    , new Vector3(-30f, -100f, 0f), 60f, InGamePanel.GuideArrowDirection.Top);
            }
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleCollectTargetTutorial()
    {
        if (TutorialReady)
        {
            SetPause(true);
            if (InGamePanel.Instance != null)
            {
                // Used by steps 11 and 15. The arrow points left at the goal list from 140 units
                // to its right.
                InGamePanel.Instance.ShowGuideTips(TutorialId, true, InGamePanel.Instance.GoalTargetList.gameObject,
                                                    new Vector3(140f, 0f, 0f), 60f, InGamePanel.GuideArrowDirection.Left);
            }
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleDistanceWithTerminalTutorial()
    {
        // Does not check TutorialReady. It scans every active block at or ahead of the player that
        // reports Ready, and fires on the first RoadBoard item it finds. The pause then stops
        // repeats until the step advances.
        if (player != null)
        {
            float distance = 0f;
            bool isBreak = false;
            foreach (TrackBlock block in player.ActiveTrackBlock)
            {
                distance = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.Position, block.Position, GamePlayer.Instance.currentDirection);
                if (block != null && distance >= 0 && block.Ready)
                {
                    foreach (GeneralItem item in block.GeneralItemList)
                    {
                        if (item != null && item.itemType == ItemDefine.ItemType.RoadBoard)
                        {
                            SetPause(true);
                            if (InGamePanel.Instance != null)
                            {
                                InGamePanel.Instance.ShowGuideTips(TutorialId, false, item.CacheGameObject, Vector3.up * 200f, 60f, InGamePanel.GuideArrowDirection.Bottom);
                            }
                            IsTutorialHoldPlayerInput = true;
                            TutorialReady = false;
                            isBreak = true;
                            // Returning ends both loops at once, so isBreak is set but never read
                            // on this path.
                            return;
                        }
                    }
                }
                if (isBreak)
                {
                    break;
                }
            }
        }
    }

    public void HandleTempratureUITutorial()
    {
        if (TutorialReady)
        {
            SetPause(true);
            if (InGamePanel.Instance != null)
            {
                // Points up at the temperature slider. Steps 16 and 17 use the same target and
                // offset.
                InGamePanel.Instance.ShowGuideTips(TutorialId, true, InGamePanel.Instance.tempSlide.gameObject
                    , new Vector3(100f, -110f, 0f), 60f, InGamePanel.GuideArrowDirection.Top);
            }
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleTempratureChangeTutorial()
    {
        if (player != null)
        {
            float distance = 0f;
            foreach (TrackBlock block in player.ActiveTrackBlock)
            {
                distance = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.Position, block.Position, GamePlayer.Instance.currentDirection);
                // Fires for the first Ready, tutorial-flagged block within 0 to 4 ahead. It does
                // not check TutorialReady, so the block flag alone keeps the tip from repeating.
                if (block != null && distance >= 0 && distance <= 4f && block.Ready && block.Tutorial)
                {
                    SetPause(true);
                    if (InGamePanel.Instance != null)
                    {
                        InGamePanel.Instance.ShowGuideTips(TutorialId, true, InGamePanel.Instance.tempSlide.gameObject
                            , new Vector3(100f, -110f, 0f), 60f, InGamePanel.GuideArrowDirection.Top);
                    }
                    IsTutorialHoldPlayerInput = true;
                    TutorialReady = false;
                    block.Tutorial = false;
                    break;
                }
            }
        }
    }

    public void HandleTempratureFitTutorial()
    {
        if (TutorialReady)
        {
            SetPause(true);
            if (InGamePanel.Instance != null)
            {
                InGamePanel.Instance.ShowGuideTips(TutorialId, true, InGamePanel.Instance.tempSlide.gameObject
                    , new Vector3(100f, -110f, 0f), 60f, InGamePanel.GuideArrowDirection.Top);
            }
            IsTutorialHoldPlayerInput = true;
            TutorialReady = false;
        }
    }

    public void HandleNoodlesCollectTipsTutorial()
    {

    }

    public void SetNextTurial()
    {
        // Called when the player responds to a tip. It acts only while a tip is holding input, so
        // calling it twice for one tip advances only once.
        if (Tutorial && TutorialId >= 0 && IsTutorialHoldPlayerInput)
        {
            // Resumes at once without the countdown, so the player continues as soon as the tip
            // closes.
            DoUnPause(false);
            IsTutorialHoldPlayerInput = false;
            TutorialId++;
            // Reads CurrentTrackBlock without a null check. Clearing the flag stops
            // block-triggered tips, such as the hanging block tip, from firing again on the same
            // block.
            if (player.CurrentTrackBlock.Tutorial)
            {
                player.CurrentTrackBlock.Tutorial = false;
            }
            // Only steps 1 to 6, 9, 11, 12 and 15 reopen TutorialReady. Every other step waits for
            // SetTutorialReady or uses a handler that ignores the gate. For example, in the second
            // level, 8 becomes 9 and is ready, and 9 becomes 10, which waits.
            switch (TutorialId)
            {
                //无尽模式教程.
                case 0:
                    break;
                case 100:
                    break;
                case 101:
                    break;
                case 102:
                    break;
                case 103:
                    break;
                case 104:
                    break;
                case 1:
                    TutorialReady = true;
                    break;
                case 2:
                    TutorialReady = true;
                    break;
                case 3:
                    TutorialReady = true;
                    break;
                case 4:
                    TutorialReady = true;
                    break;
                case 5:
                    TutorialReady = true;
                    break;
                case 6:
                    TutorialReady = true;
                    break;
                case 7:
                case 8:
                    break;
                //闯关模式第二关教程.
                case 9:
                    TutorialReady = true;
                    break;
                case 10:
                    break;
                case 11:
                    TutorialReady = true;
                    break;
                case 12:
                    TutorialReady = true;
                    break;
                case 14:
                    break;
                case 15:
                    TutorialReady = true;
                    break;
                case 16:
                    break;
                case 17:
                    break;
                case 19:
                break;
                default:
                    break;
            }
        }
    }

    private void HandleJump()
    {
        // A jump request is used up only when acted on. While the player is Dead, the flag stays
        // set.
        if (inputBase.ShouldJump && !player.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead))
        {
            player.SetNormalJump();
            inputBase.ShouldJump = false;
            // The timer is cleared together with the flag, so the input controller starts its
            // buffering again from zero.
            inputBase.TimeSinceShouldJump = 0f;
        }
    }

    private void HandleSlide()
    {
        if (inputBase.ShouldRoll && !player.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead))
        {
            // The result of SetRoll is stored but not used. The request is cleared either way.
            bool rightRoll = player.SetRoll();
            inputBase.ShouldRoll = false;
            inputBase.TimeSinceShouldRoll = 0f;
        }
    }

    private void HandleTurn()
    {

    }

    private void HandleCountDown()
    {
        // Only frames after the first add time. The first frame plays the opening tick instead, so
        // there are three ticks in total, at the start, after 1 second and after 2 seconds.
        if(!IsStartCountDown)
        {
            // Uses unscaled time because the time scale is still 0 during the countdown.
            TimeSinceCountDownStart += Time.unscaledDeltaTime;
        } else {
            Has1Played = false;
            Has2Played = false;
            Has3Played = true;
            IsStartCountDown = false;
            if (AudioController.Instance != null)
            {
                AudioController.Instance.Play(AudioController.AudioType.TimeCountDown);
            }
        }
        // The digit shown counts down 3, 2, 1. For example, at 0.1 it is floor(3.9) = 3, at 1.5 it
        // is 2 and at 2.9 it is 1.
        int tmp = Mathf.FloorToInt(4f - TimeSinceCountDownStart);
        InGamePanel.Instance.SetCountDown(tmp);
        if (TimeSinceCountDownStart > 1f && !Has2Played)
        {
            if (AudioController.Instance != null)
            {
                AudioController.Instance.Play(AudioController.AudioType.TimeCountDown);
            }
            Has2Played = true;
        }
        if (TimeSinceCountDownStart > 2f && !Has1Played)
        {
            if(AudioController.Instance != null)
            {
                AudioController.Instance.Play(AudioController.AudioType.TimeCountDown);
            }
            Has1Played = true;
        }
        // Past 3 seconds everything resumes and IsInCountDown is cleared, so the count never
        // reaches a displayed 0 for a frame before resuming.
        if (TimeSinceCountDownStart > 3f)
        {
            OnTimeCutDownFinish();
        }
    }

    private void OnRollClicked()
    {
        player.SetRoll();
    }

    public float CalculateResult()
    {
        float res = 0.0f;
        ItemStorage storage = null;
        storageItemDic.TryGetValue(ItemDefine.ItemGeneralType.Currency, out storage);
        if (storage != null)
        {
            // Coins weigh 1, silver 0.1 and copper 0.01 each.
            res += storage.GetNum(ItemDefine.ItemType.Coins) * 1;
            res += storage.GetNum(ItemDefine.ItemType.SliverCoins) * 0.1f;
            res += storage.GetNum(ItemDefine.ItemType.CopperCoins) * 0.01f;
        }
        // Half a point per unit of track distance is added. A missing currency store still leaves
        // the distance part.
        res += player.TrackDistance * 0.5f;
        // This triples the sum. For example, 10 coins, 20 silver, 100 copper and a distance of 100
        // give 10 + 2 + 1 + 50 = 63, then 189.
        res += res * 2f;
        return res;
    }

    public void CreateInitiaTrack()
    {
        // lastTrackBlock is passed by reference so the builder can assign the last block it
        // creates.
        TrackBlockBuilder.Instance.InitTrackBlockStart(ref lastTrackBlock);
    }

    /// <summary>
    /// 死亡后返回主菜单.
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    public IEnumerator DieBackToMainMenu(float delay)
    {
        // WaitForSeconds counts scaled time, so the delay does not pass while Time.timeScale is 0.
        yield return new WaitForSeconds(delay);
        if (HandlerManager.Instance != null)
        {
            // The flag is set before the handler switch so that the main menu can see it when it
            // becomes active.
            MainMenuHandler.Instance.IsGoPreFightModePanel = true;
            HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.MainMenuHandler);
        }
    }

    public bool IsNormalGame()
    {
        // True only for player login mode with no tutorial running. Ready uses this to decide
        // whether stored props are used.
        if (SceneManager.GetManager.currentLoginMode == LoginMode.Player && Tutorial == false)
        {
            return true;
        }
        return false;
    }

    public bool IsInGameMode(MissionType missiontype)
    {
        return SceneManager.GetManager.currentSelectMode == missiontype ? true : false;
    }

    public bool IsLoginMode(LoginMode loginMode)
    {
        return SceneManager.GetManager.currentLoginMode == loginMode ? true : false;
    }

	public IEnumerator CreateDestroyEffect(Vector3 position)
	{
		// Spawns the effect with a default Quaternion. After 0.5 seconds of scaled time the
		// coroutine destroys it, so the effect lasts longer if the game is paused.
		GameObject tread = Instantiate(effectTread, position, new Quaternion()) as GameObject;
		yield return new WaitForSeconds(0.5f);	
		Destroy(tread);
	}

    /// <summary>
    /// 教程.
    /// </summary>
    public enum TutorialType
    {
        /// <summary>
        /// use out Tutorial.
        /// </summary>
        None = 0,
        /// <summary>
        /// 无尽Endless TraceBlockID : (0, 100 ~ 104, 1 ~ 7, {9 ~ 12}).
        /// </summary>
        Endless = 1,
        /// <summary>
        /// 第1章 TraceBlockID : (100)
        /// </summary>
        Level1 = 2,
        /// <summary>
        /// 第2章 TraceBlockID : (8 ~ 12)
        /// </summary>
        Level2 = 3,
        /// <summary>
        /// 第3章 TraceBlockID : (14 ~ 17)
        /// </summary>
        Level3 = 4,
        /// <summary>
        /// 第4章 TraceBlockID : (19)
        /// </summary>
        Level4 = 5,
    }
}
