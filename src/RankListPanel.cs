/*
 * Shows the ranking list with a countdown to its next refresh. Showing the panel requests the list
 * for RankManager's current type, and GetUpdateRankListResponse rebuilds the grid when the list
 * arrives. UpdateRankListRefreshLeftTime stores the seconds left and the time they were received,
 * and Update counts down from them and requests again once they run out. The three toggles switch
 * the shown mode through RankManager.
 */
using System;
using Assets.Scripts.Ranking;
using UnityEngine;

public class RankListPanel : PanelBase
{
    #region 类静态标识
    /// <summary>
    /// 本类的静态实体
    /// </summary>
    public static RankListPanel Instance = null;
    #endregion

    public GameObject grid;
    public UIToggle gardenModeToggle;
    public UIToggle fightModeToggle;
    public UIToggle adventureModeToggle;
    public UILabel noticeLabel;
    public GameObject Panelfrom;

    private int CountDown;
    private float Showtime;
    public UILabel LeftSeconds;


    public override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    // Update is called once per frame
    void Update()
    {

        if (LeftSeconds != null)
        {
            float realtime = Time.realtimeSinceStartup;
            // Seconds left come from the stored countdown minus the real time passed since it was
            // stored. Example: CountDown 3600 stored at 100.0 with the time now 130.5 gives
            // (int)3569.5 = 3569, shown as 0:59:29.
            int seconds = (int)(CountDown - (realtime - Showtime));
            if (seconds <= 0)
            {
                // The value is recomputed after the request, but it changes only when
                // UpdateRankListRefreshLeftTime stores a new countdown.
                GetUpdateRankListRequest();
                realtime = Time.realtimeSinceStartup;
                seconds = (int)(CountDown - (realtime - Showtime));

            }
            TimeSpan ts = new TimeSpan(0, 0, seconds);
            // Days are folded into hours, so 90000 seconds shows as 25:0:0; minutes and seconds
            // are not zero-padded.
            LeftSeconds.text = "" + (ts.Days * 24 + ts.Hours) + ":" + ts.Minutes + ":" + ts.Seconds;
        }
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false ,int tweengroup = 0)
    {
        bool hasShowPanel = base.ShowPanel(canVisible,isPlayTween,tweengroup);
        if (canVisible == true)
        {
			TopBarPanel.Instance.ShowRightPart(false);
            GetUpdateRankListRequest();
        }
        else
        {
            grid.GetComponent<RankGridCreator>().HideAllGrid();
        }
        return hasShowPanel;
    }

    public void onBack()
    {
        // When the panel was opened from InGameNoticePanel, it returns there and clears Panelfrom.
        // Otherwise it hides and shows the main menu along with the top bar's right part.
        if (null != InGameNoticePanel.Instance && Panelfrom == InGameNoticePanel.Instance.gameObject)
        {
            PanelManager.Instance.ShowPanel<InGameNoticePanel>(PanelType.InGameNoticePanel, true, false, -1, false);
            Panelfrom = null;
            ShowPanel(false);
        }
        else
        {
            ShowPanel(false);
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, false);
            TopBarPanel.Instance.ShowRightPart(true);
			PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, true, false, -1, false);
        }
    }

    public void OnShowNotice()
    {
        PanelManager.Instance.ShowPanel<TextShowPanel>(PanelType.TextShowPanel, true, false, -1, false);
    }

    public void OnClose()
    {
        onBack();
    }

    public override void OnTweenFinished()
    {
        base.OnTweenFinished();
        // Restores full alpha after a tween out, so the panel is not left faded for its next
        // showing.
        if(tweenStatus == TweenState.TweenOut)
        {
            this.GetComponent<UIPanel>().alpha = 1.0f;
        }
    }

    #region 脚本公开方法
    //发起刷新排行榜请求
    public void GetUpdateRankListRequest()
    {
        TSingleton<RankNetwork>.Instance.GetRankListRequest(RankManager.Instance.currentType);
       
    }
//响应刷新排行榜请求
public void GetUpdateRankListResponse()
{
    // Grids are rebuilt only while the live instance is active in the hierarchy; a response that
    // arrives for a hidden panel changes nothing.
    if (RankListPanel.Instance.gameObject.activeInHierarchy)
    {
        grid.GetComponent<RankGridCreator>().CreateGrids();
    }
}
#endregion

    #region NGUI事件广播触发方法
    /// <summary>
    /// _回调方法 -进入世界排行榜
    /// </summary>
    public void OnLeaderboardGardenModeChanged()
    {
        // Only a toggle that is now checked reports its mode. Garden maps to ENDLESS_TYPE, fight
        // to NS_TYPE and adventure to TRADITIONAL_TYPE.
        if (gardenModeToggle != null && gardenModeToggle.value == true)
        {
            RankManager.Instance.OnToggleClick(MissionType.ENDLESS_TYPE);
        }
    }

    /// <summary>
    /// _回调方法 -进入关卡排行榜
    /// </summary>
    public void OnLeaderboardFightModeChanged()
    {
        if (fightModeToggle != null && fightModeToggle.value == true)
        {
            RankManager.Instance.OnToggleClick(MissionType.NS_TYPE);
        }
    }

    /// <summary>
    /// _回调方法 -进入冒险排行榜
    /// </summary>
    public void OnLeaderboardAdventureModeChanged()
    {
        if (adventureModeToggle != null && adventureModeToggle.value == true)
        {
            RankManager.Instance.OnToggleClick(MissionType.TRADITIONAL_TYPE);
        }
    }


    public void UpdateRankListRefreshLeftTime(int seconds)
    {
        if (LeftSeconds != null)
        {
            TimeSpan ts = new TimeSpan(0, 0, seconds);
            LeftSeconds.text = "" + (ts.Days * 24 + ts.Hours) + ":" + ts.Minutes + ":" + ts.Seconds;
        }
        // Showtime uses realtimeSinceStartup, so the countdown is not affected by Time.timeScale.
        Showtime = Time.realtimeSinceStartup;
        CountDown = seconds;

    }
    #endregion
}
