/*
 * Handles prop store requests on the client; each one works on the counts stored in PropRecord and
 * mirrors them into PropsStoreManager through SetCount. Initialisation copies stored counts for
 * the current mode's props into the catalogue and rebuilds the grid. A use request subtracts from
 * the record only when enough remain. A buy request charges currency, checks in NS_TYPE rooms that
 * the opening fee is still affordable, then adds the items and shows a notice.
 */
using Assets.Scripts.Record;
using System.Collections.Generic;
using Assets.Scripts.Effect;
using Assets.Scripts.Config;
namespace Assets.Scripts.Item
{
	class PropsStoreNetwork
	{
        public PropsStoreNetwork()
        {
        }

        public void InitMessage()
        {
        }

        //initalize prop store
        public void InitialzePropsStoreRequest()
        {
            // Items with a stored count of zero keep their current in-memory amount; the grid is
            // rebuilt after each item rather than once at the end.
            Dictionary<int, PropItem> data = PropsStoreManager.Instance.GetCurrentModeData(SceneManager.GetManager.currentSelectMode);
            foreach (var item in data)
            {
                int itemID = item.Key;
                int num = PropRecord.GetItemCount(itemID);
                if (num > 0) 
                {
                    PropsStoreManager.Instance.SetCount(itemID, num);
                }
                PropsStorePanel.Instance.GridParent.GetComponent<PropGridCreator>().CreateGrids();
            }
        }

        public void OnUsePropRequest(int itemID, int count)
        {
            //the remain prop after used.
            int numRes = PropRecord.GetItemCount(itemID);
            // A request for more than is stored only logs a warning; otherwise the value
            // AddItemCount returns is written back as the new amount.
            if (numRes >= count)
            {
                int num = PropRecord.AddItemCount(itemID, -count);
                PropsStoreManager.Instance.SetCount(itemID, num);
            }
            else
            {
                Log.Warning("use prop failed");
            }
        }

        public void OnBuyPropRequest(int itemID, int count)
        {
            // The last purchase is recorded for GetPurchaseFailMessage only when the id is nonzero
            // and differs from the stored id, so buying the same id again leaves the stored type
            // as it was.
            if (itemID != 0 )
            {
                if (PropsStoreManager.Instance.LastPurchaseItemId != itemID)
                {
                    PropsStoreManager.Instance.LastPurchaseItemId = itemID;
                    PropsStoreManager.Instance.LastPurchaseItemType = 1;
                }
            }
            PropItem item = PropsStoreManager.Instance.GetPropItemByID(itemID);

            if (SceneManager.GetManager.currentSelectMode == MissionType.NS_TYPE)
            {
                RoomConfig room = ConfigManager.GetRoomConfig(PVPManager.Instance.RoomId);


                // When the prop is paid in the room's currency, the player must afford the props
                // plus the room fee: price 100, count 2 and fee 500 need 700. On a shortfall,
                // price type 0 opens the diamond offer and any other type the coin notice, both
                // given room.cost_count minus the owned amount, and the purchase stops.
                if (room != null && item.priceType == room.cost_type && 
                    !PropRecord.CanCost(item.priceType, count * item.price + room.cost_count))
                {
                    if(item.priceType == 0)
                    {
                        int ownCount = PropRecord.getPropCount("Diamond");
                        DiamondShopGrid.OnBuy540Diamond(room.cost_count - ownCount);
                    }
                    else
                    {
                        int ownCount = PropRecord.getPropCount("Coin");
                        CoinShopGrid.showCoin11000Notify(room.cost_count - ownCount);
                    }                    
                    // Puts a note about the opening fee deduction in front of the panel's current
                    // message text.
                    NotifyPanel.Instance.MessageText = "扣除开场费后" + NotifyPanel.Instance.MessageText;
                    return;
                }
            }

            // The charge is price times count. On success the count is added to the record, the
            // spend is logged and the catalogue amount is set to the returned total.
            if (PropRecord.COST(item.priceType, count * item.price, false))
            {
                int num = PropRecord.AddItemCount(itemID, count);
                GameCenterLogSender.Instance.sendCurrencyCostLog(1, itemID, "prop", item.priceType, count * item.price);
                PropsStoreManager.Instance.SetCount(itemID, num);

                if (NotifyPanel.Instance != null)
                {
                    ItemConfig itemConfig = (ItemConfig)item.config;
                    string notify = LocalTextController.GetLocalString("BuyPropSuccessNotice");
                    // The localized notice is formatted with an empty string as its argument.
                    notify = string.Format(notify, string.Empty);
                    NotifyPanel.Instance.ShowDialog(notify);

                    if (TaskManager.Instance.GetLeftNum() <= 5)
                    {
                        TaskManager.Instance.GetCurrentDailyTask().IsComplete = TaskManager.Instance.IsCompeletTask(count, 0);
                    }
                }
            }
            else
            {
                Log.Warning("buy prop failed");
            }
        }
	}
}
