/*
 * Runs the main-menu state. Load starts the asynchronous move to the main scene, resets
 * TrackBlockManager and requests the MainMenu panel resources, with OnLoadComplete as the
 * callback. On the first completion it also creates the player object under GameManager, sends the
 * character list, level pass and pet list requests, shows two notices that close after 25 seconds,
 * and one second later syncs the saved record. Every completion then chooses which panel to open
 * from IsGoPreFightModePanel and LevelManager's flags, plays main-menu music, initialises daily
 * tasks and zeroes two reward-coin preferences.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Character;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Record;
using Assets.Scripts.Config;


class MainMenuHandler : BaseHandler
{
    /// <summary>
    /// When this is set before entering, the next completion reopens the pre-fight screen for the
    /// selected mode instead of the plain main menu. The flag is cleared as soon as it is used.
    /// </summary>
    public bool IsGoPreFightModePanel;
    public static MainMenuHandler Instance = null;

    /// <summary>
    /// Guards the one-time setup in OnLoadComplete. Nothing here sets it back to true, so later
    /// returns to the main menu do not create another player or repeat the requests.
    /// </summary>
    bool isFirst = true;

    private void Awake()
    {
        Instance = this;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        if (!mIsLoadComplete)
        {
            Load();
        }
    }

    public override void OnExist()
    {
        mIsLoadComplete = false;
        base.OnExist();
        PanelManager.Instance.DestroyLoadRes(PanelManager.PanelResourceLoadType.MainMenu);
    }

    public override bool Load()
    {
        SceneManager.GetManager.GotoSceneAsync("MainScene");
        TSingleton<TrackBlockManager>.Instance.Reset();
        PanelManager.Instance.StartLoad(PanelManager.PanelResourceLoadType.MainMenu, OnLoadComplete);
        return base.Load();
    }

    public override void Release()
    {
        base.Release();
    }

    private void initData() {
        GameObject player = new GameObject("Player");
        GameObject game = GameObject.Find("GameManager");
        player.transform.parent = game.transform;
        EnityCreator.CreatePlayer(player, (uint)GameCenterSDK.Instance.UserID);
        TSingleton<CharacterManager>.Instance.network.GetCharacterListRequest();
        TSingleton<LevelManager>.Instance.GetLevelPassInfoRequest();
        TSingleton<PetManager>.Instance.GetPetListRequest();

        AGSDKApi.Instance.showNotice(1);
        AGSDKApi.Instance.showNotice(2);
        // Invoke finds closeNotice by its name string, so renaming that method breaks this call
        // without a compile error.
        Invoke("closeNotice", 25);
    }

    private void closeNotice() {
        AGSDKApi.Instance.closeScrollNotice();
    }

    /// <summary>
    /// Waits one second, then uploads the local record if one exists. Otherwise it requests the
    /// server copy, which is handled by PropRecord.Response_GetRecordData.
    /// </summary>
    IEnumerator updateRecord()
    {
        yield return new WaitForSeconds(1);

        if (PropRecord.isHasRecord())
        {
            HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.UpdateRecordData, null, null);
        }
        else
        {
            HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.GetRecordData, null, PropRecord.Response_GetRecordData);
        }
    }

    public override void OnLoadComplete()
    {
        base.OnLoadComplete();


        if (isFirst)
        {
            isFirst = false;
            initData();
            StartCoroutine(updateRecord());
        }

        mIsLoadComplete = true;
        PanelManager.Instance.ShowPanel<LoadingPanel>(PanelType.LoadingPanel, false);

        if (IsGoPreFightModePanel)
        {
            IsGoPreFightModePanel = false;
            PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, true);

            // Endless mode opens the main menu when GetFightFirst is true and the props store
            // otherwise, and traditional mode opens level selection. Any other mode gets only the
            // top bar shown above.
            if (SceneManager.GetManager.currentSelectMode == MissionType.ENDLESS_TYPE)
            {
                if (PropRecord.GetFightFirst())
                {
                    PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true);
                }
                else
                {
                    PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true);
                }
            }
            else if (SceneManager.GetManager.currentSelectMode == MissionType.TRADITIONAL_TYPE)
            {
                LevelPanel.Instance.ShowLevelSelectUI(true);
            }
        }
        else if (TSingleton<LevelManager>.Instance.ShowLevelSelect) {

            // Because && binds tighter than ||, this is true when level 3 is passed, level 4 is
            // not and GetEndlessFirst holds, or when level 5 is passed, level 6 is not and
            // GetFightFirst holds. In that branch the main menu opens and ShowLevelSelect stays
            // set, so the same check runs again on the next completion.
            if (TSingleton<LevelManager>.Instance.LevelDic[3].Pass && !TSingleton<LevelManager>.Instance.LevelDic[4].Pass && PropRecord.GetEndlessFirst() || TSingleton<LevelManager>.Instance.LevelDic[5].Pass && !TSingleton<LevelManager>.Instance.LevelDic[6].Pass && PropRecord.GetFightFirst()) {
                PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true);
            }
            else {
                LevelPanel.Instance.ShowLevelSelectUI(true);
                TSingleton<LevelManager>.Instance.ShowLevelSelect = false;
            }

        }
        else if (TSingleton<LevelManager>.Instance.ShowlevelTarget) {
            LevelPanel.Instance.ShowLevelTargetUI(true);
            TSingleton<LevelManager>.Instance.ShowlevelTarget = false;
        }
        else
        {
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true);
        }

        if (AudioController.Instance != null)
        {
            AudioController.Instance.Play(AudioController.AudioType.MainMenuMusic, false);
        }

        TSingleton<TaskManager>.Instance.InitializeDailyTask();
        PlayerPrefs.SetInt("ruyiRewardCoin", 0);
        PlayerPrefs.SetInt("PetRewardCoin", 0);
    }
}
