/*
 * Runs the prop shop screen shown before a run. ShowPanel requests the store contents and checks
 * the main player's avatar config. OnBuy forwards a purchase to the grid of the focused item, and
 * UpdateUI pushes a changed item amount into the matching PropGrid under GridParent. A run starts
 * through playEnergyTween, which flies an energy sprite and then runs the playParticle coroutine.
 * That coroutine either opens the PvP matching flow for NS_TYPE or calls StartGame, and
 * isInEnergyTweenPosition stays set for the whole animation so OnClose ignores clicks meanwhile.
 */
using Assets.Scripts.Record;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Config;
using UnityEngine;
using Assets.Scripts.Item;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Network.Message;

internal class PropsStorePanel : PanelBase
{
    /// <summary>
    /// OnEnable reads its itemID and OnBuy reads its curFocus, so it must be assigned before the
    /// panel is enabled or a purchase is made.
    /// </summary>
    public PropItemProp FocusItem;
    #region 类静态标识
    /// <summary>
    /// 本类的静态实体
    /// </summary>
    [HideInInspector]
    public static PropsStorePanel Instance = null;
    #endregion
    #region 脚本公开属性
    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    public Transform startBtn;
    /// <summary>
    /// _设定道具产生的父容器
    /// </summary>
    public GameObject GridParent;

    public GameObject Shade;

    public GameObject left;

    public float rotateSpeed = 120.0f;

    //开始游戏贴图容器
    public UISprite startGameSprite;

    public GameObject energySprite;

    public GameObject boomParticle;

    /// <summary>
    /// Set by playEnergyTween and cleared by playParticle after its two waits, about 1.7 seconds
    /// later; isInPlayEnergyTween exposes it to other code.
    /// </summary>
    private bool isInEnergyTweenPosition = false;

    #endregion
    //旋转方向
    protected int RotateRole = 0;

    //开始游戏的序列帧播放器
    FrameAnimationNGUI startGameFrameAnim;
    /// <summary>
    /// Loops the start-game frames at 10 frames per second with a 1 second gap between loops. It
    /// then fetches the FrameAnimationNGUI component from the sprite after starting it, so the
    /// player can be reached later.
    /// </summary>
    public void PlayStartGameAnim() {
        FrameAnimationData animData = new FrameAnimationData();

        animData.isLoop = true;

        animData.frameName = FrameAnimatonFramesData.startGameAnimFrame;
        animData.framesPerSeconds = 10;
        animData.gapTime = 1.0f;

        AnimationHelper.PlayFrameAnimationNGUI(startGameSprite.gameObject, animData);
        startGameFrameAnim = startGameSprite.gameObject.GetComponent<FrameAnimationNGUI>();
    }

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public GameObject pagePoint;

    public GameObject GuideTips;

    public override void Start()
    {
        base.Start();
    }
    
    /// <summary>
    /// The tip ends up active only when the player owns none of the focused item and both
    /// GetEndlessFirst and GetFightFirst are false; in every other case it ends up hidden. For
    /// example, with a count of 0 and both flags false the tip is shown, while with a count of 1 it
    /// is hidden.
    /// </summary>
    void OnEnable() 
    {
        if (PropRecord.GetItemCount(this.FocusItem.itemID) <= 0) 
        {
            if (!GuideTips.activeSelf) 
            {
                if (!Assets.Scripts.Record.PropRecord.GetEndlessFirst() && !Assets.Scripts.Record.PropRecord.GetFightFirst())
                {
                    GuideTips.SetActive(true);
                }
                else 
                {
                    GuideTips.SetActive(false);
                }
            }
            else 
            {
                if (Assets.Scripts.Record.PropRecord.GetEndlessFirst() || Assets.Scripts.Record.PropRecord.GetFightFirst())
                {
                    GuideTips.SetActive(false);
                }
            }
        }
        else 
        {
            if (GuideTips.activeSelf)
                GuideTips.SetActive(false);
        }
    }

    private void OnDisable() 
    {
    }

    /// <summary>
    /// Hides the energy sprite and the burst particle before the base class runs, so the pre-run
    /// animation starts hidden each time the panel opens. On hide, all grids are hidden through
    /// PropGridCreator. The result is canVisible, or false when the main player component or its
    /// character config cannot be found.
    /// </summary>
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false ,int tweengroup = 0)
    {
        energySprite.SetActive(false);
        boomParticle.SetActive(false);
        bool hasShowPanel = base.ShowPanel(canVisible, isPlayTween, tweengroup);

        if (canVisible == true)
        {
            TopBarPanel.Instance.ShowRightPart(true);
            Shade.SetActive(false);

            #region 初始化商店道具请求（先显示商店，再初始化道具商店请求）
            TSingleton<PropsStoreManager>.Instance.network.InitialzePropsStoreRequest();
            #endregion

            EntityBaseComponent mainPlayer = EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>();
            if(mainPlayer == null)
            {
                Debug.Log("EntityBaseComponent is null");
                return false;
            }
            // Avatar defaults to -1 when the value is missing, so the config lookup and the
            // endless first-entry log are both skipped unless a positive avatar id is set.
            int avatarid = mainPlayer.GetValueT<int>("Avatar", -1);
            if(avatarid > 0)
            {
                CharacterConfig cfg = ConfigManager.GetCharacterConfig(avatarid);
                if (cfg == null)
                {
                    Debug.Log("GetCharacterConfig by id is null ");
                    return false;
                }

                // The first-entry log is sent only in endless mode while the record says endless
                // has not been entered before; the flag is only read here, not set.
                if (SceneManager.GetManager.currentSelectMode == MissionType.ENDLESS_TYPE && !Assets.Scripts.Record.PropRecord.GetEndlessFirst())
                {
                    GameCenterLogSender.Instance.sendFirstLog(GameLogUIPath.Endless);
                }
            }
        }
        else
        {
            //铺子体隐藏掉
            GridParent.GetComponent<PropGridCreator>().HideAllGrid();
        }
        return canVisible;
    }

    /// <summary>
    /// _获取对应的gird根据ID
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    protected GameObject getGridByID(int itemID)
    {
        // Searches only the direct children of GridParent and returns the first whose PropGrid has
        // the given itemID. It returns null when nothing matches, and children without a PropGrid
        // are skipped.
        foreach(Transform item in GridParent.transform)
        {
            var target = item.gameObject.GetComponent<PropGrid>();
            if (target != null && itemID == target.itemID)
            {
                return item.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    /// <param name="value"></param>
    public void UpdateUI(object value)
    {
        // The value must be a PropItem, otherwise the cast throws; an id with no matching grid is
        // ignored.
        PropItem i = (PropItem)value;
        var target = getGridByID(i.id);
        if (target != null)
        {
            target.GetComponent<PropGrid>().UpdateAmount(i.amount);
        }
    }

    public override void OnDestroy()
    {
        Instance = null;
    }

    public void RotateLeft()
    {
        Debug.Log("RotateLeft");
        RotateRole = -1;
    }
    
    public void RotateRight()
    {
        Debug.Log("RotateRight");
        RotateRole = 1;
    }
    
    public void RotateLeftOrRightKeyUp()
    {
        Debug.Log("RotateLeftOrRightKeyUp");
        RotateRole = 0;
    }

    /// <summary>
    /// Asks the panel manager for the main menu first, then hides this panel with a tween in group
    /// 1.
    /// </summary>
    public void OnGoBack()
    {
        //show main menu panel
        PanelManager.Instance.createNextPanel(PanelType.MainMenuPanel, true, 0);
        ShowPanel(false, true, 1);
    }

    /// <summary>
    /// Both guards return early without feedback, so a close click during either state is simply
    /// dropped.
    /// </summary>
    public void OnClose() 
    {
        //登录洗钻动画时不可点击关闭
        if (TopBarPanel.Instance.GuideUI.activeSelf)
            return;
        //在播放energy动画的时候不可点击
        if (this.isInEnergyTweenPosition)
            return;

        this.OnGoBack();
    }

    public override void OnTweenFinished()
    {
        base.OnTweenFinished();
    }

    public override void Reset()
    {
        // Besides the base reset, this turns the left object back to zero rotation.
        base.Reset();
        left.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    public void ShowCharacter()
    {
        // Hides this panel without a tween and shows the character selection panel in its place.
        Debug.Log("ShowCharacter");
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<CharacterSelectPanel>(PanelType.CharacterSelectPanel, true, false, -1, false);
     }

    public void SendFightRequest()
    {
        // Sends 0 as the first argument, the main player id cast to int, and the currently
        // selected mode.
        TSingleton<FightMsg>.Instance.FightRequest(0, (int)(EntityManager.Instance.MainPlayerID), SceneManager.GetManager.currentSelectMode);
    }

    public void playEnergyTween()
    {
        // The shade covers the panel, and the energy sprite is shown with its TweenPosition
        // restarted from the beginning; the component is added if it is missing. The flag that
        // blocks OnClose is raised before playParticle starts.
        Shade.SetActive(true);
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, false, false, -1, false);
        energySprite.SetActive(true);
        TweenPosition tweenPos = energySprite.GetComponent<TweenPosition>();
        if(tweenPos == null)
        {
            tweenPos = energySprite.AddComponent<TweenPosition>();
        }
        tweenPos.ResetToBeginning();
        tweenPos.enabled = true;
        isInEnergyTweenPosition = true;
        StartCoroutine(playParticle());
    }

    public bool isInPlayEnergyTween() 
    {
        return isInEnergyTweenPosition;
    }

    public IEnumerator playParticle()
    {
        // After 1.1 seconds, the energy sprite is swapped for the burst particle, which plays
        // together with its children. After 0.6 more seconds, the animation flag is cleared.
        yield return new WaitForSeconds(1.1f);
        energySprite.SetActive(false);
        boomParticle.SetActive(true);
        ParticleSystem particleSys = boomParticle.GetComponentInChildren<ParticleSystem>();
        particleSys.Play(true);
        yield return new WaitForSeconds(0.6f);
        isInEnergyTweenPosition = false;
        if (SceneManager.GetManager.currentSelectMode == MissionType.NS_TYPE)
        {
            // One Energy is spent only in NS_TYPE, after the animation and before matching starts.
            // Depending on the AI mode, the code then requests computer player info or opens a PvP
            // connection.
            PropRecord.addPropCount(PropRecord.PropType.Energy.ToString(), -1);

            PanelManager.Instance.ShowPanel<PvPPanel>(PanelType.PvPPanel, true, true, 0, true);
            PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, false, false, -1, false);
            PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, false, false, -1, false);
            if (PVPManager.Instance.AIMode == PVPAIMode.AIInfo)
            {
                HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.GetComputerInfo, 3, PVPManager.Instance.network.OnGetComputerResponse);
            }
            else
            {
                PVPManager.Instance.network.OnPVPConnectRequest();
            }
        }
        else
        {
            // Any mode other than NS_TYPE goes straight into the run.
            StartGame();
        }
    }

    public void StartGame()
    {
        #region 游戏开始时，处理道具使用问题
        // The prop-use list is reset even when HandlerManager is missing; everything below runs
        // only when it exists.
        TSingleton<PropsStoreManager>.Instance.ResetUsePropListBeforeRun();
        #endregion

        if (HandlerManager.Instance != null)
        {
            PanelManager.Instance.createNextPanel(PanelType.Invalid, false, 0);
            ShowPanel(false);
            // visible is cleared directly as well as through ShowPanel(false) before the in-game
            // handler takes over.
            visible = false;
            PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, false, false, -1, false);
            HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.IngameHandler);
        }
    }
    public void OnBuy() 
    {
        if (this.FocusItem.curFocus != null) 
        {
            // The focused object sits two levels below its PropGrid, so the grid is reached
            // through parent.parent.
            this.FocusItem.curFocus.transform.parent.parent.GetComponent<PropGrid>().OnBuyProp();
        }
        
        if (this.GuideTips.activeSelf) 
            this.GuideTips.SetActive(false);
    
    }
}
