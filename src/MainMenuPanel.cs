/*
 * Drives the main menu: a three-tile mode carousel (adventure, endless, PvP), the player's avatar
 * model, unread-task and unread-mail badges, and the buttons that open other panels. Showing the
 * panel picks the selected mode from SceneManager, falls back to the adventure mode when the
 * chosen tile is locked, lays the carousel out through initScroll, spawns the avatar and decides
 * which first-time guide to display. Tapping a tile either makes it the selected mode or, if it is
 * already enlarged, starts the game through TopBarPanel. The selected mode lives in
 * SceneManager.GetManager.currentSelectMode, which startGame, initScroll and changeButtonImange
 * all read.
 */
using System;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Config;
using Assets.Scripts.PlayerComponent._Util;


//菜单主界面
public class MainMenuPanel : PanelBase
{

    public GameObject GuideUI;
    public GameObject GuideUIbg;

    /// <summary>
    /// Set in Awake so other panels can reach the live menu; it refers to the most recently
    /// awakened instance.
    /// </summary>
    public static MainMenuPanel Instance = null;
    public GameObject leftBtns;
    public GameObject scroll;
    /// <summary>
    /// Degrees per second the avatar turns in Update; it stays 0 unless set elsewhere.
    /// </summary>
    float roateSpeed = 0;
    Transform avatarTran;
    public Transform avatarParentTran;

    //任务数目
    int taskNum = 0;
    public GameObject taskNumNotice;
    //邮件数量
    int emailNum = 0;
    public GameObject emailNumNotice;

    protected enum scrollDirection
    {
        eToLeft,
        eToRight,
    }
    /// <summary>
    /// Backing field read by beginScroll to decide which way the carousel items rotate.
    /// </summary>
    scrollDirection lastDirection;
    protected scrollDirection LastDirection
    {
        get
        {
            return lastDirection;
        }
        set
        {
            lastDirection = value;
        }
    }

    float beginDragPosX = 0; //开始拖动的X坐标
    float endDragPosX = 0; //结束拖动的X坐标

    /// <summary>
    /// The tile shown at full scale; onScrollItemClick compares taps against it to decide between
    /// selecting and starting.
    /// </summary>
    Transform curBigScrollItem;//当前全屏显示的Item

    public UIGrid scrollGrid;
    /// <summary>
    /// Carousel tiles in on-screen order; index 0 is adventure, 1 endless and 2 PvP as initScroll
    /// maps them.
    /// </summary>
    public List<Transform> scrollItem;

    //主界面
    public GameObject mainUIContent;
    public GameObject animObject;
    private int lastChoosed = 1;
    public UISprite LevelImange;
    public UISprite EndlessImage;
    public UISprite FightImage;


    private bool isLoginCheckRankReward = true;
    private bool isLoginCheckSigninReward = true;

    public override void Awake()
    {
        Instance = this;

        base.Awake();
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);

        if (canVisible == true)
        {
            TopBarPanel.Instance.ShowPanel();
            TopBarPanel.Instance.ShowRightPart(true);

            GameCenterLogSender.Instance.sendFirstLog(GameLogUIPath.MainMenu);

            // Before any tile has been chosen, the middle list entry is treated as the current
            // one.
            if (curBigScrollItem == null)
            {
                curBigScrollItem = scrollItem[1];
            }
            string name = curBigScrollItem.name;
            UISprite tempSprite = null;
            if (name == "GardenMode")//无尽模式
            {
                tempSprite = EndlessImage;
            }
            else if (name == "FightMode")//对战模式
            {
                tempSprite = FightImage;
            }
            bool goit = true;
            // changeButtonImange gives a tile a name ending in ".2" when its gating level is not
            // passed, so this marks a locked mode and forces the adventure mode.
            if (tempSprite != null && tempSprite.spriteName.Contains(".2"))//模式没有解锁.
            {
                goit = false;
                SceneManager.GetManager.currentSelectMode = MissionType.TRADITIONAL_TYPE;
            }
            else if (tempSprite == null)
            {
                SceneManager.GetManager.currentSelectMode = MissionType.TRADITIONAL_TYPE;
            }

            // Rebuilds the carousel so the enlarged tile and button sprites match the mode chosen
            // above.
            initScroll();
            if (goit == true && tempSprite != null && tempSprite.spriteName.Contains(".2"))//模式没有解锁.
            {
                goit = false;
                SceneManager.GetManager.currentSelectMode = MissionType.TRADITIONAL_TYPE;
                initScroll();
            }



            ChangeAvatar();
            //打开无尽模式新手引导

            if (Assets.Scripts.Record.PropRecord.GetEndlessFirst() && LevelManager.Instance.LevelDic[3].Pass)
            {
                scrollItem[1].GetComponent<UISprite>().depth = 9;
                scrollItem[0].GetComponent<UISprite>().depth = 1;
                scrollItem[2].GetComponent<UISprite>().depth = 1;
                GuideUI.transform.localPosition = new Vector3(-405, 25, 0);
                GuideUI.SetActive(true);
                GuideUIbg.SetActive(true);
                TopBarPanel.Instance.StartGameBtnPanel.depth = 1;
            }
            else if (Assets.Scripts.Record.PropRecord.GetFightFirst() && LevelManager.Instance.LevelDic[5].Pass)//打开新手模式PVP
            {
                scrollItem[1].GetComponent<UISprite>().depth = 1;
                scrollItem[0].GetComponent<UISprite>().depth = 1;
                scrollItem[2].GetComponent<UISprite>().depth = 9;
                GuideUI.transform.localPosition = new Vector3(-445, -75, 0);
                GuideUI.SetActive(true);
                GuideUIbg.SetActive(true);
                TopBarPanel.Instance.StartGameBtnPanel.depth = 1;
            }
            else
            {
                // No guide: default depths are restored and the start button is lifted back to
                // depth 6.
                scrollItem[1].GetComponent<UISprite>().depth = 1;
                scrollItem[0].GetComponent<UISprite>().depth = 2;
                scrollItem[2].GetComponent<UISprite>().depth = 1;
                GuideUI.SetActive(false);
                GuideUIbg.SetActive(false);
                TopBarPanel.Instance.StartGameBtnPanel.depth = 6;
            }

            //有关于多人模式的先踢下线



            if (result)
            {
                P2PMgr.Instance.Disconnnect();
            }


            // Badges start hidden and are refreshed later by initTaskNum and initEmailNum.
            taskNumNotice.SetActive(false);
            emailNumNotice.SetActive(false);
            TaskManager.Instance.UpdateDailyTaskRequest();


            StartCoroutine(initNetData());
        }
        return result;
    }

    /// <summary>
    /// Staggers the network requests 0.2 s apart; the sign-in reward request is made only on the
    /// first show of the session because the flag is then cleared.
    /// </summary>
    IEnumerator initNetData()
    {
        yield return new WaitForSeconds(0.2f);

        if (isLoginCheckSigninReward == true)
        {
            SigninRewardManager.Instance.GetSigninRewardRequest();
            isLoginCheckSigninReward = false;
        }
        yield return new WaitForSeconds(0.2f);
        EmailManager.Instance.refreshEmailsRequest();




    }

    //点击排行榜
    public void openRank()
    {

        // Without a connection the rank list is not opened and the menu stays visible.
        if (PaymentSDK.Instance.IsHaveInternet == false)//没有网络时提示.
        {
            PanelCloseController.self.showAlertTip("请先打开网络连接!");
            return;
        }
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<RankListPanel>(PanelType.RankListPanel, true, true, 0, false);
    }

    //点击了角色信息
    public void openCharacter()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<CharacterSelectPanel>(PanelType.CharacterSelectPanel, true, false, -1, true);
    }


    //查看今日任务
    public void openTask()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<TaskPanel>(PanelType.TaskPanel, true, true, 0, false);
    }

    //查看邮件
    public void openEmail()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<EmailPanel>(PanelType.EmailPanel, true, true, 0, false);
    }

    //查看设置
    public void OpenSetting()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<SystemSettingsPanel>(PanelType.SystemSettingsPanel, true, true, 0, false);
    }

    //获取任务数量并更新显示
    public void initTaskNum()
    {
        // Badge count is 6 minus the manager's remaining count; for example, 2 left gives a badge
        // of 4, while 6 or more left hides it.
        taskNum = (6 - TaskManager.Instance.GetLeftNum());
        if (taskNum <= 0)
        {
            taskNumNotice.SetActive(false);
        }
        else
        {
            taskNumNotice.SetActive(true);
            UILabel txt = taskNumNotice.GetComponentInChildren<UILabel>();
            txt.text = taskNum.ToString();
        }
    }

    //获取邮件数量并更新显示
    public void initEmailNum()
    {
        // Any count of zero or below hides the mail badge; otherwise the label shows the raw
        // count.
        emailNum = EmailManager.Instance.emailCount;
        if (emailNum <= 0)
        {
            emailNumNotice.gameObject.SetActive(false);
        }
        else
        {
            emailNumNotice.gameObject.SetActive(true);
            UILabel txt = emailNumNotice.GetComponentInChildren<UILabel>();
            txt.text = emailNum.ToString();
        }
    }

    //开始游戏
    public void startGame()
    {
        // Each mode opens its own follow-up panel: endless goes to the prop store, adventure hides
        // the menu and opens level select, PvP opens the room list and hides the top bar.
        MissionType currentSelectMode = SceneManager.GetManager.currentSelectMode;
        if (currentSelectMode == MissionType.ENDLESS_TYPE)
        {
            PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true, true, 0, true);
        }
        else if (currentSelectMode == MissionType.TRADITIONAL_TYPE)
        {
            ShowPanel(false);
            LevelPanel.Instance.ShowLevelSelectUI(true);
        }
        else if (currentSelectMode == MissionType.NS_TYPE)
        {
            PanelManager.Instance.ShowPanel<PVPRoomPanel>(PanelType.PvpRoomPanel, true, true, 0, true);
            PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, false, false, -1, false);
        }

    }

    public void beginPress()
    {


    }
    public void endPress()
    {
    }


    //滚动战斗挑战区域
    //当前已经全屏显示的则开始游戏，否则全屏显示并播放全屏动画，
    //跟随滚动
    public void onScrollItemClick()
    {
        // A tap on a tile other than the enlarged one swaps which tile is big; a tap on the
        // enlarged tile starts the game.
        if (UICamera.currentTouch.current.transform != curBigScrollItem)
        {

            // The old tile is snapped to full size before tweening down to 0.8, so the shrink
            // always starts from a known scale.
            TweenScale tscale = curBigScrollItem.GetComponent<TweenScale>();
            curBigScrollItem.transform.localScale = Vector3.one;
            tscale.from = Vector3.one;
            tscale.to = new Vector3(0.8f, 0.8f, 0.8f);
            tscale.ResetToBeginning();
            tscale.PlayForward();


            TweenScale tscale1 = UICamera.currentTouch.current.transform.GetComponent<TweenScale>();
            tscale1.from = new Vector3(0.8f, 0.8f, 0.8f);
            tscale1.to = Vector3.one;
            tscale1.ResetToBeginning();
            tscale1.PlayForward();



            curBigScrollItem = UICamera.currentTouch.current.transform;
            string name = curBigScrollItem.name;

            MissionType i = SceneManager.GetManager.currentSelectMode;

            // Tile names map to modes; any other name keeps the previously selected mode.
            if (name == "GardenMode")//无尽模式
            {
                i = MissionType.ENDLESS_TYPE;
            }
            else if (name == "AdventureMode")//闯关模式
            {
                i = MissionType.TRADITIONAL_TYPE;
            }
            else if (name == "FightMode")//PVP
            {
                i = MissionType.NS_TYPE;
            }



            // Sprites, SceneManager and the top bar are all updated together so they agree on the
            // new mode.
            changeButtonImange(i);//改变三按钮风格.
            SceneManager.GetManager.currentSelectMode = i;
            if (TopBarPanel.Instance != null)
            {

                TopBarPanel.Instance.SetModeImage(i);
            }
        }
        else
        {
            TopBarPanel.Instance.OnStarGameClicked();
        }

    }
    void changeButtonImange(MissionType type)
    {
        // Chooses each button's sprite: ".1" for the selected mode, plain for unselected, ".2"
        // when the gating level is not passed. For example, with ENDLESS_TYPE selected, level 3
        // passed and level 5 not passed, the names become "3", "2.1" and "1.2".
        LevelImange.spriteName = type == MissionType.TRADITIONAL_TYPE ? "3.1" : "3";
        EndlessImage.spriteName = LevelManager.Instance.LevelDic[3].Pass ? type == MissionType.ENDLESS_TYPE ? "2.1" : "2" : "2.2";
        FightImage.spriteName = LevelManager.Instance.LevelDic[5].Pass ? type == MissionType.NS_TYPE ? "1.1" : "1" : "1.2";
    }






    //向前滚动
    void beginScroll()
    {
        // Rotates the list by one: moving left, the first tile is placed one cell right of the
        // last and moved to the end; otherwise the last tile goes one cell left of the first and
        // to the front.
        if (LastDirection == scrollDirection.eToLeft)
        {
            scrollItem[0].localPosition = scrollItem[2].localPosition + new Vector3(scrollGrid.cellWidth, 0, 0);
            scrollItem.Add(scrollItem[0]);
            scrollItem.RemoveAt(0);
        }
        else
        {
            scrollItem[2].localPosition = scrollItem[0].localPosition - new Vector3(scrollGrid.cellWidth, 0, 0);
            scrollItem.Insert(0, scrollItem[2]);
            scrollItem.RemoveAt(scrollItem.Count - 1);
        }


        // After the rotation, index 1 plays its scale tween in reverse and every other tile plays
        // forward, so the middle slot is tweened opposite to the side tiles.
        for (int i = 0; i < scrollItem.Count; ++i)
        {
            if (i != 1)
            {
                scrollItem[i].GetComponent<TweenScale>().PlayForward();
            }
            else
            {
                scrollItem[i].GetComponent<TweenScale>().PlayReverse();
            }
        }

        // Lets the grid lay the reordered tiles out again.
        scrollGrid.Reposition();



    }


    //初始化滚动界面,按当前选择的模式回到对应的位置索引
    void initScroll()
    {
        int locationIndex = 0;

        // Mode to tile index: adventure or any other mode 0, endless 1, PvP 2.
        if (SceneManager.GetManager.currentSelectMode == MissionType.ENDLESS_TYPE)
        {
            locationIndex = 1;
        }
        else if (SceneManager.GetManager.currentSelectMode == MissionType.NS_TYPE)
        {
            locationIndex = 2;
        }

        foreach (Transform item in scrollItem)
        {
            // A TweenScale is added when missing, disabled and with a 0.1 s duration, so
            // onScrollItemClick can always fetch one without a null check.
            if (item.GetComponent<TweenScale>() == null)
            {
                TweenScale ts = item.gameObject.AddComponent<TweenScale>();
                ts.duration = 0.1f;
                ts.enabled = false;
            }
            // All tiles shrink to 0.8, then only the selected one is restored to 1.
            item.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
        curBigScrollItem = scrollItem[locationIndex];
        curBigScrollItem.localScale = new Vector3(1, 1, 1);

        changeButtonImange(SceneManager.GetManager.currentSelectMode);
    }

    public Transform getCurBigScrollItem()
    {
        return curBigScrollItem;
    }



    void OnGUI()
    {

    }

    public void ChangeAvatar()
    {
        EntityBaseComponent p = TSingleton<EntityManager>.Instance.GetMainPlayerComponent<EntityBaseComponent>();

        // Falls back to avatar id 1001 when no main player entity exists yet.
        int avatarID = -1;
        if (p != null)
        {
            avatarID = (int)p.GetPropertyValue("Avatar");
        }
        else
        {
            avatarID = 1001;
        }
        var avatarConfig = ConfigManager.GetCharacterConfig((int)avatarID);

        // The config's avatarid string is parsed as a PrefabManager.CharacterType member;
        // Enum.Parse throws if the string names no member.
        GameObject avatarPrefab = TSingleton<PrefabManager>.Instance.GetCharacterPrefab((PrefabManager.CharacterType)Enum.Parse(typeof(PrefabManager.CharacterType), avatarConfig.avatarid));

        //如果有，则释放掉
        foreach (Transform item in avatarParentTran)
        {
            if (item.name == "Avatar")
            {
                // Detaching before Destroy removes the old model from the hierarchy right away,
                // since Destroy only takes effect at the end of the frame.
                item.parent = null;
                GameObject.Destroy(item.gameObject);
            }
        }

        //创建并设置一个角色模型
        GameObject model = NGUITools.AddChild(avatarParentTran.gameObject, avatarPrefab);
        model.name = "Avatar";
        // AddChild parents the model under avatarParentTran; the prefab's own scale is then copied
        // onto it.
        model.transform.localScale = avatarPrefab.transform.localScale;
        model.GetComponent<Animation>().Play("specialidle");
        // Update rotates this transform, so ChangeAvatar must have run before the first Update.
        avatarTran = model.transform;

        CoreUtility.setGameObject_layer(model.transform, model.layer);
    }

    void Update()
    {
        avatarTran.Rotate(Vector3.up, roateSpeed * Time.deltaTime);
    }

    //退出游戏!
    public void OnClose()
    {
        // The back action is ignored while a guide is shown or the energy tween is playing;
        // otherwise the top bar's quit flow runs.
        if (GuideUI.activeSelf)
        {
            return;
        }

        if (PropsStorePanel.Instance.isInPlayEnergyTween())
        {
            return;
        }
        TopBarPanel.Instance.QuitGame();
    }

}
