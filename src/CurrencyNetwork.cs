/*
 * Performs a coin purchase. It looks up the coin shop entry, pays its cost through
 * PropRecord.COST, adds the coins, logs the spend, and hands the new coin total back to
 * CurrencyManager.
 */
using UnityEngine;
using Assets.Scripts.Config;
using Assets.Scripts.Record;

public class CurrencyNetwork
{
    public CurrencyNetwork()
    {

    }

    /// <summary>
    /// 购买金币 网络请求
    /// </summary>
    /// <param name="id"></param>
    public void BuyCoinRequest(int id)
    {
        CurrencyShopCoinConfig config = ConfigManager.GetCoinShopConfig(id);
        // When paying fails, nothing is added, no log is sent, and no response reaches the shop
        // panel; only a warning is written.
        if (PropRecord.COST(config.cost_type, config.cost))
        {
            // The value returned here is passed on as the new coin total shown by the response.
            int newValue = PropRecord.addPropCount("Coin",config.coin);
            GameCenterLogSender.Instance.sendCurrencyCostLog(1, 3016, "prop", config.cost_type, config.cost);

            PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel);

            CurrencyManager.Instance.BuyCoinResponse(id, newValue);
        }
        else 
        {
            Log.Warning("buy coin failed");
        }
    }
}
