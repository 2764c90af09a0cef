/*
 * Shows one coin pack in the coin shop and carries the shared "not enough coins" offer.
 * `SetGridData` fills the price, icon and amount from a `CurrencyShopCoinConfig` and keeps its id.
 * `OnBuyCoin` reloads the config by that id and checks `PropRecord.CanCost`. If the player can
 * pay, it buys through `CurrencyManager`; if not, it passes the diamond shortfall to
 * `DiamondShopGrid.OnBuy540Diamond`. The static `showCoin11000Notify` picks a pack for a coin
 * shortfall, stores that shortfall in `BuyAtLeastCount` and asks for confirmation;
 * `BuyCoin11000Request` repeats the same lookup on confirm.
 */
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using UnityEngine;

internal class CoinShopGrid : BaseGrid
{
    public UILabel price;
    public UISprite icon;
    public UILabel amount;
    public Transform btn;

    /// <summary>
    /// Shared by all instances: written by `showCoin11000Notify` and read back by
    /// `BuyCoin11000Request`, so the confirmed purchase uses the same shortfall.
    /// </summary>
    private static int BuyAtLeastCount = 0;

    protected int id = -1;

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);
        CurrencyShopCoinConfig config = (CurrencyShopCoinConfig)gridData;
        price.text = config.cost + string.Empty;
        icon.spriteName = config.icon;
        amount.text = "X" + config.coin;
        icon.MakePixelPerfect();
        id = config.id;
    }

    public void OnBuyCoin()
    {
        CurrencyShopCoinConfig cfg = ConfigManager.GetCoinShopConfig(id);
        if (cfg == null)
            return;
        // The shortfall is computed from the diamond count; for example cost 50 with 20 diamonds
        // passes 30 on.
        if (PropRecord.CanCost(cfg.cost_type, cfg.cost))
        {
            ConfirmBuyCoin();
        }
        else
        {
            int needCount = PropRecord.getPropCount("Diamond");
            DiamondShopGrid.OnBuy540Diamond(cfg.cost - needCount);
        }
    }

    void ConfirmBuyCoin()
    {
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, true, false);
        // The button's transform is handed to the panel before the request is sent.
        CoinShopPanel.Instance.newCoinPos = btn;
        CurrencyManager.Instance.BuyCoinRequest(id);
    }

    void CancelBuyCoin()
    {
    }


    /// <summary>
    /// Looks up a coin pack from config 1001 and the required count. If none is found, nothing is
    /// shown and `BuyAtLeastCount` keeps its previous value.
    /// </summary>
    public static void showCoin11000Notify(int needCount)
    {
        CurrencyShopCoinConfig cfg = ConfigManager.GetCoinShopConfig(1001, needCount);
        if (cfg == null)
            return;

        BuyAtLeastCount = needCount;
        PanelManager.Instance.ShowPanel<NotifyPanel>(PanelType.NotifyPanel, true);
        string str = LocalTextController.GetLocalString("PurchaseConfirmNotice");
        str = string.Format(str, cfg.cost, LocalTextController.GetLocalString("Diamond"), cfg.coin, LocalTextController.GetLocalString("Gold"));

        // Prefixes the message with fixed Chinese text saying gold coins are insufficient.
        str = "金币不足，" + str;
        NotifyPanel.Instance.ShowDialog(str, true, BuyCoin11000Request);        
    }

    public static void BuyCoin11000Request()
    {
        CurrencyShopCoinConfig cfg = ConfigManager.GetCoinShopConfig(1001, BuyAtLeastCount);
        CurrencyManager.Instance.BuyCoinRequest(cfg.id);
    }

}
