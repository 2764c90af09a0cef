/*
 * Shows the PvP results table with up to four ranked rows and pays the local player's reward.
 * UpdateData reads the config of the current PvP room and places each result in the row for its
 * rank. It fills the name, time or distance, avatar, level and reward, and hides the rows past the
 * result count. GoBack resets the PvP flags, sends a log and returns to the main menu handler.
 */
using UnityEngine;
using System.Collections.Generic;
using SelriRex;
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using Assets.Scripts.Network.Message;
using Assets.Scripts.PlayerComponent._Util;
using System;

public class PvPRewardPanel : PanelBase
{
    #region 类静态标识
    /// <summary>
    /// 本类的静态对象
    /// </summary>
    public static PvPRewardPanel Instance = null;
    #endregion

    #region 本类公开脚本属性
    public PvPRewardGrid num1;
    public PvPRewardGrid num2;
    public PvPRewardGrid num3;
    public PvPRewardGrid num4;
    public UILabel coinLabel;
    #endregion

    #region 脚本生命周期
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    void Update()
    {

    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        return base.ShowPanel(canVisible, isPlayTween ,tweengroup);
    }

    public override void OnDestroy() 
    {
        base.OnDestroy();
        Instance = null;
    }
    #endregion

    #region 本类公开方法
    //返回按钮
    public void GoBack()
    {
        PVPManager.Instance.isPvPFinish = false;
        PVPManager.Instance.PvPMode = false;
        GameCenterLogSender.Instance.sendDieLog(1);
        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.MainMenuHandler);
    }
    //根据数据更新排行榜
    public void UpdateData(List<P2PReward> list)
    {
        // index is the position in the list and selects the reward amounts and the hiding start,
        // while rank selects the row. So a row shows the reward of its list position.
        int index = 0;
        var config = ConfigManager.GetRoomConfig(PVPManager.Instance.RoomId);

        List<int> rewardCountList = config.GetRewardCountList;
        List<int> rewardCoinList = config.GetRewardCoinList;

        foreach (var item in list)
        {
            int rank = item.rank;

            // Rank 1 maps to index 0, which is row num1.
            PvPRewardGrid target = GetGrid(rank - 1);
            target.container.SetActive(true);
            P2PPlayer player = PVPManager.Instance.GetPlayer(item.uid);
            Log.Error("rank = {0}, name = {1}, dis = {2}", rank, player.NickName, item.distance);

            target.highLight.SetActive(item.uid == GameCenterSDK.Instance.UserID);

            target.nameLabel.text = player.NickName;
            Color targetColor = Color.white;
            // Only the local player's row pays out. Coins from rewardCoinList are added to the
            // record, PropRecord.COST is called with the room's reward type and the negated reward
            // count, and the row is coloured gold (253, 231, 109).
            if (item.uid == GameCenterSDK.Instance.UserID)
            {
                PropRecord.addPropCount(PropRecord.PropType.Coin.ToString(), rewardCoinList[index]);
                PropRecord.COST((CostType)(config.reward_type), -rewardCountList[index]);
                // The extra-reward text is written only when the label is switched on, so an
                // already active label keeps its earlier text.
                if (!target.ExtraReward.activeSelf)
                {
                    target.ExtraReward.SetActive(true);
                    target.ExtraReward.GetComponentInChildren<UILabel>().text = "" + rewardCoinList[index];
                }
                targetColor = new Color(253 / 255f, 231 / 255f, 109 / 255f, 1f);
            }
            else if (target.ExtraReward.activeSelf)
            {
                target.ExtraReward.SetActive(false);
            }

            target.nameLabel.color = targetColor;
            target.passtimeLabel.color = targetColor;
            target.rewardcountLabel.color = targetColor;
            if (target.creditsLabel != null)
            {
                target.creditsLabel.color = targetColor;
            }

            // Finished players show their time as HH:MM:SS, for example 125 seconds becomes
            // 00:02:05. Other players show their distance truncated to whole metres with the metre
            // suffix.
            if (player.IsFinish)
            {
                var ts = new System.TimeSpan(0, 0, (int)item.time);
                target.passtimeLabel.text = ts.Hours.ToString("D2") + ":" + ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
            }
            else
            {
                target.passtimeLabel.text = ((int) player.Distance) + "米";
            }

            CharacterConfig cfg = ConfigManager.GetCharacterConfig(player.AvatarID);
            target.roleIcon.spriteName = cfg.head_normal;
            target.roleLevel.text = "lv." + player.RoleLevel;
            // Shows the coin sprite when the room's reward type is Gold and the diamond sprite for
            // any other type.
            target.rewardIcon.spriteName = config.reward_type == (int)CostType.Gold ? "common_icon_coin" : "common_icon_diamond";
            target.rewardcountLabel.text = "+" + rewardCountList[index];

            index++;
        }
        // Unused rows are hidden, for example with 2 results rows 3 and 4 are hidden. Used rows
        // are shown again in the loop above.
        for (; index < 4; index++)
        {
            PvPRewardGrid target = GetGrid(index);
            target.container.SetActive(false);
        }
    }
    #endregion

    #region 本类私有方法
    //获取Grid
    private PvPRewardGrid GetGrid(int index)
    {
        // Maps indexes 0 to 3 to num1 through num4; any other value falls back to num4.
        switch (index)
        {
            case 0:
                return num1;
            case 1:
                return num2;
            case 2:
                return num3;
            case 3:
                return num4;
        }
        return num4;
    }
    #endregion

    #region 辅助类
    /// <summary>
    /// Pv排行的预制体脚本管理
    /// </summary>
    [Serializable]
    public class PvPRewardGrid
    {
        /// <summary>
        /// The whole row; UpdateData turns it on for each result and off for each unused row.
        /// </summary>
        public GameObject container;
        public GameObject highLight;
        public UILabel nameLabel;
        public UILabel passtimeLabel;
        public UISprite roleIcon;
        public UILabel roleLevel;
        public UISprite rewardIcon;
        public UILabel rewardcountLabel;
        /// <summary>
        /// May be left unassigned, since UpdateData checks it for null before colouring it, unlike
        /// the other labels.
        /// </summary>
        public UILabel creditsLabel;
        /// <summary>
        /// Shown with the coin amount only on the local player's row and hidden on the other rows.
        /// </summary>
        public GameObject ExtraReward;
    }
    #endregion
}
