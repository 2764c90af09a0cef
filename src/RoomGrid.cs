/*
 * Shows one PvP room entry from a RoomConfig: reward amount and type, entry cost and cost icon.
 * OnEnterRoom loads the config again by RoomiD. If the player can pay, it stores the room id in
 * PVPManager and opens the prop store and top bar. Otherwise it opens the diamond or coin purchase
 * prompt for the shortfall.
 */
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;

class RoomGrid : BaseGrid
{
    public UILabel rewardCount;
    public UISprite rewardSprite;
    public UILabel hpCount;
    public UISprite icon;
    public UILabel costCount;
    public UISprite costSprite;
    public UISprite RoomSprite;
    public int RoomiD = -1;

    RoomConfig rconfig = null;

  
    void Awake()
    {
        
    }

    void OnEnable()
    {
        
    }



    public void SetGridData(object data)
    {
        // Declared without override, so a call made through a BaseGrid reference does not reach
        // this method.
        rconfig = (RoomConfig)data;
        RoomiD = rconfig.id;
        // reward_count is split on '|' and only the first part is shown; "100|200" shows "100",
        // and a string without '|' is shown whole.
        rewardCount.text = splitReward(rconfig.reward_count)[0];
        // reward_type 1 selects the coin sprites; any other value selects the diamond sprites.
        rewardSprite.spriteName = rconfig.reward_type == 1 ? "mainmenu_coinshop_coins_one" : "mainmenu_Diamondshop_01";
        costCount.text = rconfig.cost_count + string.Empty;
        costSprite.spriteName = rconfig.icon;
        RoomSprite.spriteName = rconfig.reward_type == 1 ? "propicon_Coin" : "propicon_Diamond";
        //跑酷时间最长房间是第一个引导房间
        if (PropRecord.GetFightFirst() && RoomiD == 1)
        {
            costCount.depth = 6;
            costSprite.depth = 6;
            costSprite.transform.parent.FindChild("BG").GetComponent<UISprite>().depth = 5;
            costSprite.transform.parent.FindChild("Enter").GetComponent<UISprite>().depth = 6;
        }
    }

    public void OnEnterRoom()
    {
        RoomConfig rconfig = ConfigManager.GetRoomConfig(RoomiD);
        if (rconfig != null && PropRecord.CanCost(rconfig.cost_type, rconfig.cost_count))
        {
            TSingleton<PVPManager>.Instance.RoomId = RoomiD;
            PanelManager.Instance.ShowPanel<PropsStorePanel>(PanelType.PropPanel, true, true, 0, true);
            PanelManager.Instance.ShowPanel<TopBarPanel>(PanelType.TopBarPanel, true, false);
        }
        else
        {
            // cost_type 0 is treated as diamonds and anything else as coins. The prompt receives
            // the missing amount, so a cost of 50 with 30 held passes 20.
            string costtype = rconfig.cost_type == 0 ? "Diamond" : "Coin";
            if (costtype == "Diamond")
            {
                int havenum = PropRecord.getPropCount("Diamond");
                DiamondShopGrid.OnBuy540Diamond(rconfig.cost_count - havenum);
            }
            else
            {
                int havenum = PropRecord.getPropCount("Coin");
                CoinShopGrid.showCoin11000Notify(rconfig.cost_count - havenum);
            }
        }
    }

    /// <summary>
    /// 对奖励个数进行能从中间分开的判断
    /// </summary>
    /// <param name="count"></param>
    public string[] splitReward(string count)
    {
        string[] s = count.Split('|');

        return s;
    }
}
