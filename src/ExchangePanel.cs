/*
 * Exchange screen with two card grids: showing it builds both grids and hiding it hides them.
 * Other handlers record a rotate direction from buttons, play a looping start-game frame
 * animation, open an external reward page, show a text panel, and return to the main menu.
 */
using Assets.Scripts.Config;
using UnityEngine;

internal class ExchangePanel : PanelBase
{
    [HideInInspector]
    public static ExchangePanel Instance = null;

    [HideInInspector]
    public ItemConfig FocusItem;

    public Transform startBtn;
    public GameObject GridParentLeft;
    public GameObject GridParentRight;
    public GameObject Shade;

    public float rotateSpeed = 120.0f;
        
    public UISprite startGameSprite;
    public GameObject energySprite;
    public GameObject boomParticle;
    bool isInEnergyTweenPosition = false;

    /// <summary>
    /// Rotation direction set by the buttons: -1 for left, 1 for right, 0 once the key is released.
    /// </summary>
    protected int RotateRole;

    FrameAnimationNGUI startGameFrameAnim;

    public GameObject pagePoint;

    public GameObject GuideTips;

    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override void Start()
    {
        base.Start();
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool success = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible)
        {
            GridParentLeft.GetComponent<CardGridCreator>().CreateGrids();
            GridParentRight.GetComponent<CardGridCreator>().CreateGrids();
        }
        else
        {
            GridParentLeft.GetComponent<CardGridCreator>().HideAllGrid();
            GridParentRight.GetComponent<CardGridCreator>().HideAllGrid();
        }
        return success;
    }

    protected GameObject getGridByID(int itemID)
    {
        // Only the left grid is searched; the first PropGrid with a matching itemID wins, and null
        // is returned when none match.
        foreach (Transform child in GridParentLeft.transform)
        {
            PropGrid cardGrid = child.gameObject.GetComponent<PropGrid>();
            if (cardGrid != null)
            {
                if (itemID == cardGrid.itemID)
                {
                    return child.gameObject;
                }
            }
        }
        return null;
    }

    public void UpdateUI(object value)
    {
        // value must be a PropItem; any other object makes this cast throw.
        PropItem item = (PropItem)value;
        GameObject child = getGridByID(item.id);
        if (child != null)
        {
        }
    }

    #region Event Handlers
    public void PlayStartGameAnim()
    {
        FrameAnimationData data = new FrameAnimationData();
        // Loops at 10 frames per second with gapTime 1.0 on the start-game sprite; the
        // FrameAnimationNGUI it adds is then cached.
        data.isLoop = true;
        data.frameName = FrameAnimatonFramesData.startGameAnimFrame;
        data.framesPerSeconds = 10;
        data.gapTime = 1.0f;
        AnimationHelper.PlayFrameAnimationNGUI(startGameSprite.gameObject,
            data);
        startGameFrameAnim = startGameSprite.gameObject.GetComponent<FrameAnimationNGUI>();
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

    public void OnGoBack()
    {
        // The main menu is shown before this panel hides with tween group 1.
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
        ShowPanel(false, true, 1);
    }

    public void OnClose()
    {
        // Closing is ignored while the top bar's guide overlay is active or the energy tween flag
        // is set.
        if (TopBarPanel.Instance.GuideUI.activeSelf || isInEnergyTweenPosition)
        {
            return;
        }
        OnGoBack();
    }

    public override void OnTweenFinished()
    {
        base.OnTweenFinished();
    }

    public override void Reset()
    {
        base.Reset();
    }

    public void onClickExchange()
    {
        // Opens the SDK's activity page under the key reward.
        GameCenterSDK.Instance.ActivityPage("reward");
    }

    public void onShowDetail()
    {
        PanelManager.Instance.ShowPanel<TextShowPanel>(PanelType.TextShowPanel, true, false, -1, false);
    }
    #endregion
}
