/*
 * Routes currency purchases. Coin purchases go through a CurrencyNetwork made with the singleton,
 * and their results come back through BuyCoinResponse to the coin shop panel. Diamond purchases go
 * straight to the iOS or Android payment bridge.
 */
using UnityEngine;

/// <summary>
/// 货币管理
/// </summary>
public class CurrencyManager : TSingleton<CurrencyManager>
{
    public CurrencyManager() 
    {
        // Created in the constructor, so it exists before any request can arrive.
        network = new CurrencyNetwork();
    }
    private CurrencyNetwork network;

    /// <summary>
    /// 购买金币请求
    /// </summary>
    public void BuyCoinRequest(int id)
    {
        network.BuyCoinRequest(id);
    }

    /// <summary>
    /// 购买金币返回
    /// </summary>
    public void BuyCoinResponse(int id, int newVal)
    {
        // Forwards the coin id and the new coin total to the coin shop panel.
        CoinShopPanel.Instance.BuyCoinResponse(id, newVal);
    }

    /// <summary>
    /// 购买钻石申请
    /// </summary>
    /// <param name="value"></param>
    public void BuyDiamondRequest(string value)
    {
        IOSPaymentBridge.CreatePayment(value);
    }

    public void BuyAndroidDiamonRequest(int value)
    {
        AndroidBridge.OnPayCoin(value);
    }
}
