/*
 * Shows the rank rewards collected at login, one at a time. AddReward queues responses in
 * loginCheckRewardRep_List, and showing the panel plays the intro scale tween and displays the
 * front reward. Each click credits that reward to the local record and drops it, then shows the
 * next one or, when the queue is empty, hides the panel and opens the main menu. The title effect
 * is switched on by OnPanelAnimIn and off when the panel hides.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Config;
using Assets.Scripts.Network.Message;
using Assets.Scripts.Record;
using UnityEngine;

public class RankRewardPanel : PanelBase
{
    #region 类静态标识
    /// <summary>
    /// 本类的静态实体
    /// </summary>
    public static RankRewardPanel Instance = null;
    #endregion

    #region 脚本预设体引用
    protected GameObject RankDiscribe;
    protected GameObject RewardDiscribe;
    protected GameObject itemIcon;
    protected GameObject itemAmount;
    protected GameObject window;
    #endregion

    #region 脚本工作数据
    protected MissionType type = MissionType.ENDLESS_TYPE;

    /// <summary>
    /// Indexed by the response's mission_type, so that value must be 0, 1 or 2; each entry is a
    /// localisation key.
    /// </summary>
    private string[] gameModeName = { "AdMode", "FarmMode", "NSMode" };
    #endregion

    #region 脚本公开属性
    public List<LoginCheckRankRewardResponse> loginCheckRewardRep_List;
    public GameObject titleStartEffect;
    public TweenScale panelInAnim;
    #endregion

    public override void Awake()
    {
        base.Awake();

        Instance = this;
        // Child paths are looked up once here; a missing child makes the .gameObject access throw.
        RankDiscribe = transform.FindChild("Window/RankDiscribe").gameObject;
        RewardDiscribe = transform.FindChild("Window/RewardDiscribe").gameObject;
        itemIcon = transform.FindChild("Window/SecondBG/Icon").gameObject;
        itemAmount = transform.FindChild("Window/Amount").gameObject;
        window = transform.FindChild("Window").gameObject;
    }


    /// <summary>
    /// Unlike the other panels, isPlayTween defaults to true here. The front reward is displayed
    /// only when the base class reports that the panel was shown.
    /// </summary>
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = true, int tweengroup = 0)
    {
        bool hasShowPanel = base.ShowPanel(canVisible, isPlayTween ,tweengroup);
        if (canVisible == true)
        {
            PlayPanelInAnim();
            if (hasShowPanel)
            {
                showWindow();
            }
        }
        else
        {
            //隐藏的时候隐藏特效
            if (titleStartEffect != null && titleStartEffect.activeSelf == true)
            {
                titleStartEffect.SetActive(false);
            }
        }
        return hasShowPanel;
    }



    public void AddReward(LoginCheckRankRewardResponse reward)
    {
        loginCheckRewardRep_List.Add(reward);
    }

    /// <summary>
    /// 响应奖励
    /// </summary>
    private void showWindow()
    {
        // An empty queue logs an error and leaves the labels and the window tween as they were.
        if (loginCheckRewardRep_List.Count == 0)
        {
            Debug.LogError("Not LoginCheckReward");
            return;
        }

        LoginCheckRankRewardResponse rankResponse = loginCheckRewardRep_List[0];

        string gameMode = LocalTextController.GetLocalString(gameModeName[(int)rankResponse.mission_type]);
        string discribe = LocalTextController.GetLocalString("UI_Award_description");

        // The localised description is a format string that takes the mode name as {0} and the
        // rank as {1}.
        RankDiscribe.GetComponent<UILabel>().text = string.Format(discribe, gameMode, rankResponse.ranking);

        // Silver takes priority, so an item icon is shown only when silver is 0. Only the first
        // item is displayed, while GetRankRewardRequest credits every item.
        if (rankResponse.silver != 0)
        {
            itemIcon.GetComponent<UISprite>().spriteName = "common_icon_coin";
            itemAmount.GetComponent<UILabel>().text = "x" + rankResponse.silver;
        }
        else if (rankResponse.item != null && rankResponse.item.Any())
        {
            Item i = rankResponse.item[0];
            ItemConfig cfg = ConfigManager.GetItemConfig(i.id);
            itemIcon.GetComponent<UISprite>().spriteName = "common_icon_" + cfg.iconName;
            itemAmount.GetComponent<UILabel>().text = "x" + i.num;
        }

        var item = window.GetComponent<TweenScale>();
        item.ResetToBeginning();
        item.Play(true);
    }

    /// <summary>
    /// 回调点击
    /// </summary>
    public void onClick()
    {
        AudioController.Instance.Play(AudioController.AudioType.GetReward);
        // The front reward is credited before it is removed, because GetRankRewardRequest reads
        // index 0.
        GetRankRewardRequest();
        loginCheckRewardRep_List.RemoveAt(0);
        if (loginCheckRewardRep_List.Count > 0)
        {
            showWindow();
        }
        else
        {
            ShowPanel(false);
            PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel, true, false, -1, true);
        }
    }
    #region 脚本私有方法
    private void GetRankRewardRequest()
    {
        LoginCheckRankRewardResponse reward = loginCheckRewardRep_List[0];
        // Silver goes to the Coin record, and each item adds its count by its id.
        PropRecord.addPropCount("Coin", reward.silver);
        foreach (Item i in reward.item)
        {
            PropRecord.AddItemCount(i.id, i.num);
        }
    }
    #endregion
    #region 动画
    public void PlayPanelInAnim()
    {
        if (panelInAnim != null)
        {
            panelInAnim.ResetToBeginning();
            panelInAnim.enabled = true;
        }
    }

    public void OnPanelAnimIn()
    {
        // Switches the title effect on if it is off; ShowPanel switches it off again when the
        // panel hides.
        if (titleStartEffect != null && titleStartEffect.activeSelf == false)
        {
            titleStartEffect.SetActive(true);
        }
    }
    #endregion

    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }

    public void OnClose()
    {
        UnityEngine.Debug.Log("RankRewardPanel close!");
    }
}
