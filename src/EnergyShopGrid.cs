/*
 * Shows one energy pack in the energy shop and carries a fixed "not enough energy" offer.
 * `SetGridData` fills the price, energy amount, currency icon and large icon from an
 * `HPShopConfig` and keeps its id. `OnBuyEnergy` reloads the config and checks
 * `PropRecord.CanCost`. If affordable, it shows the waiting panel, hands the button position to
 * `EnergyShopPanel` and asks `EnergyManager` to buy; otherwise it offers the diamond shortfall
 * through `DiamondShopGrid.OnBuy540Diamond`. `OnBuy30Energy` asks for confirmation for config
 * 1001, and `ConfirmBuy30Energy` then buys that pack.
 */
using Assets.Scripts.Config;
using Assets.Scripts.EnergyManager;
using Assets.Scripts.Record;
using UnityEngine;

internal class EnergyShopGrid : BaseGrid
{
    public UISprite icon;
    public UISprite iconLarge;
    public UILabel amount;
    public UILabel money;
    public UISprite moneyType;
    public UISprite mBackground;
    public UIButton btn;

    private int id = -1;
    
    public override void SetGridData(object gridData)
    {
         HPShopConfig hpShopConfig = (HPShopConfig)gridData;
        money.text = string.Empty + hpShopConfig.cost;
        amount.text = "X" + hpShopConfig.hp;

        // Any cost type other than diamonds gets the coin icon.
        if (hpShopConfig.cost_type == (int) CostType.DIAMONDS)
        {
            moneyType.spriteName = "common_icon_diamond";
        }else
        {
            moneyType.spriteName = "common_icon_coin";
        }
        iconLarge.spriteName = hpShopConfig.icon;
        iconLarge.MakePixelPerfect();

        id = hpShopConfig.id;
    }

    public override void SetHighLight(bool isHighLight)
    {
        base.SetHighLight(isHighLight);
    }

    void OnBuyEnergy()
    {
        HPShopConfig cfg = ConfigManager.GetHpShopConfig(id);
        if (cfg == null)
            return;
        if (PropRecord.CanCost(cfg.cost_type, cfg.cost))
        {
            ConfirmBuyEnergy();
        }
        else
        {
            // 跳转到充值界面
            int needCount = PropRecord.getPropCount("Diamond");
            DiamondShopGrid.OnBuy540Diamond(cfg.cost - needCount);
        }
    }

    void ConfirmBuyEnergy()
    {
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, true, false);
        // The button position is handed to the panel before the buy call.
        EnergyShopPanel.Instance.newEnergyPos = btn.transform;
        TSingleton<EnergyManager>.Instance.BuyEnergy(id);
    }

    void CancelBuyEnergy()
    {
    }



    /// <summary>
    /// Does nothing when config 1001 is missing.
    /// </summary>
    public static void OnBuy30Energy()
    {
        HPShopConfig cfg = ConfigManager.GetHpShopConfig(1001);
        if (cfg == null)
            return;
        PanelManager.Instance.ShowPanel<NotifyPanel>(PanelType.NotifyPanel, true);
        string str = LocalTextController.GetLocalString("PurchaseConfirmNotice");
        str = string.Format(str, cfg.cost, LocalTextController.GetLocalString("Diamond"), cfg.hp, LocalTextController.GetLocalString("Energy"));

        // Prefixes the message with fixed Chinese text saying energy is insufficient.
        str = "体力不足，" + str;
        NotifyPanel.Instance.ShowDialog(str, true, ConfirmBuy30Energy);

    }
    public static void ConfirmBuy30Energy()
    {
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, true, false);
        // Buys config 1001 without checking the price again.
        TSingleton<EnergyManager>.Instance.BuyEnergy(1001);
    }
}
