/*
 * Shows one ranked player's details. On show it takes RankManager's current detail info and finds
 * the matching rank entry by uin within the current ranking type. It then fills the gender icon,
 * name, levels passed, and the mode scores and distances. Going back hides it and shows the main
 * menu.
 */
using UnityEngine;
using Assets.Scripts.Ranking;

public class RankPlayerDetailPanel : PanelBase {
    #region 类静态标识
    /// <summary>
    /// 本类的静态实体
    /// </summary>
    public static RankPlayerDetailPanel Instance = null;
    #endregion

    #region 脚本公开属性
    public UISprite avatar;
    public UISprite sex;
    public UILabel name;
    public GameObject role;
    public UILabel passLevel;
    public UILabel marketScore;
    public UILabel marketDistance;
    public UILabel fightModeDistance;
    #endregion
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false ,int tweengroup = 0)
    {
        bool hasShowPanel = base.ShowPanel(canVisible,isPlayTween,tweengroup);
        // visible is read after the base call, so labels are filled only when the base class made
        // the panel visible. A missing rank entry returns false and leaves the labels with their
        // earlier values.
        if (visible == true)
        {
            RankDetailInfo detailInfo = RankManager.Instance.currentPlayerDetailInfo;
            RankInfo info = RankManager.Instance.GetRankInfo(RankManager.Instance.currentType, detailInfo.uin);

            if (info == null)
            {
                Debug.Log("ShowPanel RankPlayerDetail RankInfo is null");
                return false;
            }

            RankPlayerInfo playerInfo = info.info;
            // Gender 0 shows the boy icon; any other value shows the girl icon.
            if (playerInfo.gender == 0)
            {
                sex.spriteName = "btn_boy_s";
            }
            else
            {
                sex.spriteName = "btn_girl_s";
            }
            name.text = playerInfo.name;

            passLevel.text = detailInfo.mission_num + string.Empty;
            marketScore.text = detailInfo.endless_score + string.Empty;
            marketDistance.text = detailInfo.endless_dis_num + string.Empty;
            fightModeDistance.text = detailInfo.ns_dish_num + string.Empty;
        }
        return hasShowPanel;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }

    public void OnGoBack()
    {
        ShowPanel(false);
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, false);
    }

    public void OnClose()
    {
        OnGoBack();
    }

    /// <summary>
    /// 勋章馆
    /// </summary>
    public void OnMedal()
    {
        UnityEngine.Debug.Log("勋章馆");
    }
}
