/*
 * Shows the PvP room list. Showing the panel asks PVPRoomGridCreator to build room tiles and shows
 * the first-time PvP guide when its flag is set. Room data from the server arrives through
 * UpdateUI and is routed to the tile whose RoomGrid id matches. Going back swaps this panel out
 * for the main menu.
 */
using Assets.Scripts.Config;
using UnityEngine;

//PVP界面，用于完成PVP对战时的房间数，和玩家信息显示
//玩家先预订相关的房间
//玩家点击房间右选择对应的房间ID

//
class PVPRoomPanel : PanelBase
{
    public GameObject GridParent;
    protected int RotateRole = 0;

    public GameObject GuideUI;
    public GameObject GuideUIbg;



    public float rotateSpeed = 120f;

    /// <summary>
    /// Linear search over direct children only; children without a RoomGrid are skipped, and null
    /// means no tile has that id.
    /// </summary>
    protected GameObject getGridByID(int roomId)
    {
        foreach (Transform item in GridParent.transform)
        {
            RoomGrid roomGrid = item.gameObject.GetComponent<RoomGrid>();
            if (roomGrid != null)
            {
                if (roomId == roomGrid.RoomiD)
                {
                    return item.gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 从服务器查询房间的信息
    /// </summary>
    /// <param name="value"></param>
    public void UpdateUI(object value)
    {
        // The value must be a PropItem, or the cast throws; data for an unknown room id is
        // ignored.
        PropItem roomItem = (PropItem)value;
        GameObject gameObj = getGridByID(roomItem.id);
        if (gameObj != null)
        {
            gameObj.GetComponent<RoomGrid>().SetGridData(roomItem);
        }
    }

    [HideInInspector]
    public static PVPRoomPanel Instance = null;
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible == true)
        {


            //创建房间列表
            GridParent.GetComponent<PVPRoomGridCreator>().CreateGrids();

            if (Assets.Scripts.Record.PropRecord.GetFightFirst())//打开新手模式PVP
            {
                GuideUI.SetActive(true);
                GuideUIbg.SetActive(true);
            }
            else
            {
                GuideUI.SetActive(false);
                GuideUIbg.SetActive(false);
                // The entry log is sent only when the guide is not shown.
                GameCenterLogSender.Instance.sendFirstLog(GameLogUIPath.NS);
            }
        }
        else
        {
            // Hiding the panel hides the tiles instead of destroying them.
            GridParent.GetComponent<PVPRoomGridCreator>().HideAllGrid();
        }

        return result;
    }
    public override void Start()
    {
        base.Start();
    }

    void Update()
    {


    }

    public override void OnTweenFinished()
    {

        base.OnTweenFinished();
    }

    public void OnGoBack()
    {
        // The main menu is registered as the next panel before the hide, so PanelBase can show it
        // once the tween-group-1 exit animation finishes; it is also requested directly
        // afterwards.
        PanelManager.Instance.createNextPanel(PanelType.MainMenuPanel, true, 0);
        ShowPanel(false, true, 1);
        //回退到前一个主界面
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
    }

    //点击了返回按钮
    public void OnClose()
    {
        // The back action is ignored while the PvP guide is up.
        if (GuideUI.activeSelf)
        {
            return;
        }

        OnGoBack();//Android后退操作.
    }

}
