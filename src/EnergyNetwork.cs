/*
 * Computes offline energy regeneration from a saved timestamp and handles energy purchases.
 * GetEnergyRequest reads the stored energy count and last recovery time from PropRecord. It adds
 * one energy per full needTime seconds elapsed and writes both values back. It then mirrors the
 * count onto the main player and hands EnergyManager the seconds left until the next point.
 * BuyEnergyRequest charges the cost listed in the HP shop config, adds that entry's energy, shows
 * the waiting panel and passes the new total to EnergyManager.
 */
using UnityEngine;
using Assets.Scripts.Record;
using Assets.Scripts.Config;
using Assets.Scripts.EnergyManager;
using Assets.Scripts.PlayerComponent._Util;
using Assets.Scripts.Item;

class EnergyNetwork:TSingleton<EnergyNetwork>
{
    public void RegisterCallback()
    {
    }

    /// <summary>
    /// Regeneration is capped at maxEnergyNum. Times are in whole seconds.
    /// </summary>
    public void GetEnergyRequest()
    {
        int energyCount = PropRecord.getPropCount("Energy");
        int needTime = EnergyManager.Instance.needTime;
        int maxEnergyNum = EnergyManager.Instance.maxEnergyNum;
        int leftTime = 0;

        if (energyCount < maxEnergyNum)
        {
            string lastTimeStr = PropRecord.GetString("LastEnergtRecoverTime", string.Empty);
            // Whole seconds from the local clock's DateTime ticks.
            long currentTime = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
            // With no stored timestamp the interval starts now, so nothing is added on this call.
            long LastEnergtRecoverTime = string.Empty == lastTimeStr? currentTime : long.Parse(lastTimeStr);

            // With needTime 600 and 1500 seconds elapsed, integer division gives 2.
            int Addcount = (int)(currentTime - LastEnergtRecoverTime) / needTime;
            energyCount = energyCount + Addcount;
            // Reaching the cap discards any partial progress and clears the timestamp, so the
            // countdown reads as a full interval.
            if (energyCount >= maxEnergyNum)
            {
                energyCount = maxEnergyNum;
                leftTime = needTime;
                PropRecord.SetString("LastEnergtRecoverTime", string.Empty);
            }
            else
            {
                // The timestamp advances by whole intervals only, so any partial progress carries
                // over. The step here is needTime.
                PropRecord.SetString("LastEnergtRecoverTime", (LastEnergtRecoverTime + Addcount * needTime).ToString());
                // Continuing the example, 1500 - 2*600 leaves 300 seconds of progress, so leftTime
                // is 600 - 300 = 300.
                leftTime = (int)(needTime - (currentTime - LastEnergtRecoverTime - Addcount * needTime));
            }
            PropRecord.setPropCount("Energy", energyCount);
        }
        else
        {
            // At or above the cap no interval runs, and the cleared timestamp makes the next
            // below-cap call start a fresh interval.
            leftTime = needTime;
            PropRecord.SetString("LastEnergtRecoverTime", string.Empty);
        }

        EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent>().SetValueT<int>("Energy", energyCount);
        EnergyManager.Instance.SetStartUpdate(leftTime);
    }

    public void BuyEnergyRequest(int id)
    {
        // The last purchase is recorded only for a nonzero id that differs from the one already
        // stored.
        if (id != 0 && id != PropsStoreManager.Instance.LastPurchaseItemId)
        {
            PropsStoreManager.Instance.LastPurchaseItemId = id;
            PropsStoreManager.Instance.LastPurchaseItemType = (int)Common.Define.PropsStoreDefine.PropsType.HPShopItem;
        }

        HPShopConfig config = ConfigManager.GetHpShopConfig(id);

        // Energy is added only when COST returns true. Unlike regeneration, no maxEnergyNum check
        // is made here, so a purchase can raise energy past the cap.
        if (PropRecord.COST(config.cost_type, config.cost, false))
        {
            int NewVal = PropRecord.addPropCount("Energy", config.hp);
            GameCenterLogSender.Instance.sendCurrencyCostLog(1, (int)CurrencyCenterLogDefine.CurrencyType.Energy, "hp", 
                config.cost_type, config.cost);
            PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, false, false, -1, false);
            EnergyManager.Instance.BuyEnergyResponse(id, NewVal);          
        }
        else
        {
            Log.Warning("buy Energy failed");
        }
    }
}
