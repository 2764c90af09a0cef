/*
 * Shows one diamond pack in the diamond shop and carries the shared "not enough diamonds" offer
 * used by the coin, energy and character grids. `SetGridData` fills the labels, shows the
 * recommend badge and the bonus percentage when present, and keeps the id. `OnBuyDiamond` starts a
 * platform payment for RMB-priced packs, picking the charge id by price. Other cost types are paid
 * through `PropRecord.COST`. The static `OnBuy540Diamond` picks a pack for a shortfall, stores the
 * shortfall in `buyAtLeastCount` and shows a dialog. `ConfirmBuy540Diamond` repeats that lookup
 * and starts the payment.
 */
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using UnityEngine;

internal class DiamondShopGrid : BaseGrid
{
    public UILabel price;
    public UISprite icon;
    public UILabel amount;
    public Transform btn;

    public GameObject reCommend;
    public UILabel MoreGive;

    protected int id = -1;
    /// <summary>
    /// Written by `OnBuy540Diamond` just before its dialog and read by `ConfirmBuy540Diamond`, so
    /// both resolve the same pack.
    /// </summary>
    public static int buyAtLeastCount = 0;
    private static int BuyDiamondID = 1002;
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
        CurrencyShopConfig config = (CurrencyShopConfig)gridData;
        price.text = config.cost + string.Empty;
        icon.spriteName = config.icon;
        amount.text = "X" + config.coin;
        icon.MakePixelPerfect();

        // Any positive `type` marks the pack as recommended.
        reCommend.SetActive(config.type > 0);

        // A bonus of, say, 10 shows "10%" and activates the label's parent; 0 or less hides that
        // parent.
        if (config.more > 0)
        {
            MoreGive.transform.parent.gameObject.SetActive(true);
            MoreGive.text = config.more + "%";
        }else
        {
            MoreGive.transform.parent.gameObject.SetActive(false);
        }

        id = config.id;
    }

    public void OnBuyDiamond()
    {
        CurrencyShopConfig cfg = ConfigManager.GetDiamondShopConfig(id);
        if (cfg == null)
            return;
        if (cfg.cost_type == (int)CostType.RMB)
        {
            // `buyID` is recorded on the panel before any payment starts.
            DiamondShopPanel.Instance.buyID = id;
            // Only prices 2, 6, 12, 20 and 30 map to a charge id; any other RMB price starts no
            // payment, though `buyID` is already set.
            switch (cfg.cost)
            {
                case 2:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_20);
                    break;
                case 6:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_66);
                    break;
                case 12:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_150);
                    break;
                case 20:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_300);
                    break;
                case 30:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_540);
                    break;
            }

        }else
        {
            if (PropRecord.COST(cfg.cost_type, cfg.cost))
            {
                ConfirmBuyDiamond();
            }
            else
            {
                // 跳转到充值界面
                int needCount = PropRecord.getPropCount("Diamond");
                // Offers a top-up for the missing diamonds, e.g. cost 100 with 40 held asks for
                // 60.
                OnBuy540Diamond(cfg.cost - needCount);
            }
        }
    }

    void ConfirmBuyDiamond()
    {
        
    }

    void CancelBuyDiamond()
    {
    }

    /// <summary>
    /// Callers may pass their own confirm and cancel handlers; confirm defaults to
    /// `ConfirmBuy540Diamond`. Example: needCount 600 finds no pack through (1001, 600), so config
    /// 1002 is used; with needCount 300 and no match nothing is shown.
    /// </summary>
    public static void OnBuy540Diamond(int needCount = 540, NotifyPanel.NotifyDelegate conformDelegate = null, NotifyPanel.NotifyDelegate cancleDelegate = null)
    {
        CurrencyShopConfig cfg = ConfigManager.GetDiamondShopConfig(1001, needCount);
        if(needCount > 540 && cfg == null)
            cfg = ConfigManager.GetDiamondShopConfig(1002);
        if (cfg == null)
            return;
        PanelManager.Instance.ShowPanel<NotifyPanel>(PanelType.NotifyPanel, true);
        string str = LocalTextController.GetLocalString("PurchaseConfirmNotice");
        str = string.Format(str, cfg.cost, LocalTextController.GetLocalString("RMB"), cfg.coin, LocalTextController.GetLocalString("Diamond"));

        str = "钻石不足，" + str;
        
        if (conformDelegate == null)
            conformDelegate = ConfirmBuy540Diamond;

        // Stored only after a pack has been found, so an aborted lookup leaves the previous value.
        buyAtLeastCount = needCount;

        NotifyPanel.Instance.ShowDialog(str, true, conformDelegate, cancleDelegate);
    }

    public static void ConfirmBuy540Diamond()
    {
        // Repeats the lookup in `OnBuy540Diamond` from the stored shortfall; a pack not priced in
        // RMB leads to no action here.
        CurrencyShopConfig cfg = ConfigManager.GetDiamondShopConfig(1001, buyAtLeastCount);
        if (buyAtLeastCount > 540 && cfg == null)
            cfg = ConfigManager.GetDiamondShopConfig(1002);

        if (cfg.cost_type == (int)CostType.RMB)
        {
            DiamondShopPanel.Instance.buyID = cfg.id;
            switch (cfg.cost)
            {
                case 2:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_20);
                    break;
                case 6:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_66);
                    break;
                case 12:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_150);
                    break;
                case 20:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_300);
                    break;
                case 30:
                    PaymentManager.Instance.StartPayment(PaymentChargeID.Diamond_540);
                    break;
            }
        }
    }
}
