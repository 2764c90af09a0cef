/*
 * Keeps the prop shop catalogue keyed by item id, built from shop config 1 when the singleton is
 * created, and tracks which props were used during the current run. Each catalogue entry carries
 * an in-memory amount: SetCount overwrites it and GetEffectConfig takes units from it, while
 * AddUsePropID lowers the PropRecord count instead. During play, GetPropItem matches props by
 * mission type, trigger condition, stock and auto-use flag, and skips any already used this run.
 * UseAutoProp and UsePropItem apply each match by recording the use, taking one unit of stock and
 * firing every effect through EffectEventManager. UsePropItem otherwise shows a prompt panel or
 * kills the player. UsedPropIDList must be cleared before each run, or props used earlier stay
 * excluded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Config;
using Assets.Scripts.Record;
using Assets.Scripts.Effect;
using Assets.Scripts.EnergyManager;

namespace Assets.Scripts.Item
{
    class PropsStoreManager : TSingleton<PropsStoreManager>
    {
        public PropsStoreNetwork network;

        /// <summary>
        /// Catalogue keyed by item id and filled by InitStore; each PropItem's amount is the
        /// in-memory stock that SetCount overwrites and GetEffectConfig decrements.
        /// </summary>
        protected Dictionary<int, PropItem> props = new Dictionary<int, PropItem>();

        //hp: key id,value count
        public Dictionary<int, int> UsedPropIDList = new Dictionary<int, int>();

        /// <summary>
        /// The last purchase item id.
        /// </summary>
        public int LastPurchaseItemId = 0;

        /// <summary>
        /// The type of the last purchase item , there are two type items: 1 is prop item, 2 is energy.
        /// </summary>
        public int LastPurchaseItemType = 0; 

        /// <summary>
        /// Runs when the singleton is first created, so the catalogue is filled before any caller
        /// can query it; InitStore is public and, if called again, adds only ids not yet present.
        /// </summary>
        public PropsStoreManager()
        {
            network = new PropsStoreNetwork();
            network.InitMessage();
            InitStore();
        }

        /// <summary>
        /// Returns null for an id that is not in the catalogue instead of throwing.
        /// </summary>
        public PropItem GetPropItemByID(int id)
        {
            PropItem item = null;
            props.TryGetValue(id, out item);
            return item;
        }
        //hp: record used prop List
        public void ResetUsePropListBeforeRun()
        {
            UsedPropIDList.Clear();
        }

        /// <summary>
        /// Picks the not-enough-currency text for the last purchase: type 1 reads the prop's
        /// priceType and type 2 the energy config's cost_type, where 1 means coin and any other
        /// value means diamond. Returns an empty string when the type is neither 1 nor 2 or when
        /// the id has no entry.
        /// </summary>
        public string GetPurchaseFailMessage()
        {
            string notify = string.Empty;
            if (LastPurchaseItemType == 1)
            {
                PropItem prop = GetPropItemByID(LastPurchaseItemId);
                if (prop != null)
                {
                    if (prop.priceType == 1)
                    {
                        notify = LocalTextController.GetLocalString("CoinNotice");
                    }
                    else
                    {
                        notify = LocalTextController.GetLocalString("DiamondNotice");
                    }

                }
            }
            else if (LastPurchaseItemType == 2)
            {
                HPShopConfig hp = EnergyManager.EnergyManager.Instance.GetEnergyConfig(LastPurchaseItemId);
                if (hp != null)
                {
                    if (hp.cost_type == 1)
                    {
                        notify = LocalTextController.GetLocalString("CoinNotice");
                    }
                    else
                    {
                        notify = LocalTextController.GetLocalString("DiamondNotice");
                    }

                }
            }
            
            return notify;
        }

        /// <summary>
        /// Adds the use prop ID.
        /// </summary>
        /// <param name="id">道具id</param>
        /// <param name="count">道具数量.</param>
        public void AddUsePropID(int id, int count = 1)
        {
            // Counts add up per id: two calls for id 5 leave UsedPropIDList[5] at 2 and lower the
            // stored record by 2 in total.
            if (UsedPropIDList.ContainsKey(id))
            {
                UsedPropIDList[id] += count;
            }
            else
            {
                UsedPropIDList.Add(id, count);
            }
            // The PropRecord count is lowered here, apart from the in-memory amount that
            // GetEffectConfig decrements, so one use through UseAutoProp or aplayEffect lowers
            // both by one.
            PropRecord.AddItemCount(id, -count);
        }

        /// <summary>
        /// Gets the use prop collction list.
        /// </summary>
        /// <returns>The use prop collction list.</returns>
        public List<Collection> getUsePropCollctionList()
        {
            // Builds one Collection per distinct used id, carrying that id's total for the run;
            // the list is empty when nothing was used.
            List<Collection> list = new List<Collection>();
            foreach (KeyValuePair<int, int> item in UsedPropIDList)
            {
                Collection collection = new Collection();
                collection.id = item.Key;
                collection.num = item.Value;
                list.Add(collection);
            }

            return list;
        }

        /// <summary>
        /// Only shop config 1 is read, and entries whose item config is missing are skipped without
        /// a log. A second shop entry for an item id already listed is logged and ignored, so the
        /// first entry's price, currency, discount and shop id are kept.
        /// </summary>
        public void InitStore()
        {
            Dictionary<int, ItemConfig> itemConfigsById = new Dictionary<int, ItemConfig>();

            List<ShopConfig> configs = ConfigManager.GetShopConfig(1);
            foreach (var item in configs)
            {
                ItemConfig itemConfig = ConfigManager.GetItemConfig(item.itemID);
                if (itemConfig != null)
                {
                    if (!props.ContainsKey(itemConfig.id))
                    {
                        PropItem appItem = new PropItem(itemConfig);

                        appItem.price = item.cost;
                        appItem.priceType = item.coinType;
                        appItem.discount = item.discount;
                        appItem.shopID = item.id;
                        
                        props.Add(itemConfig.id, appItem);
                    }
                    else
                    {
                        Log.Info("Prop is haven {0},{1}",itemConfig.name,item.id);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the count.
        /// </summary>
        /// <param name="propID">道具id</param>
        /// <param name="count">道具数量</param>
        public void SetCount(int propID, int count)
        {
            PropItem item = null;
            // A known id gets its amount overwritten and then redrawn in PropsStorePanel; an
            // unknown id logs an error and returns before the panel refresh.
            if (props.TryGetValue(propID, out item))
            {
                item.amount = count;
            }
            else
            {
                Log.Error("PropItem is not Exist");
                return;
            }

            PropsStorePanel.Instance.UpdateUI(item);
        }

        /// <summary>
        /// 满足条件的道具自动使用 ，并记录使用状况
        /// </summary>
        /// <param name="type">类型.</param>
        /// <param name="condition">损失的距离</param>
        /// <returns>是否成功使用</returns>
        public bool UseAutoProp(MissionType type, int condition)
        {
            // True only if at least one effect was fired; a matched prop with no effect ids is
            // still recorded as used but leaves the result false.
            bool flag = false;

            // Outside a normal game nothing is matched or consumed.
            if (!GameController.Instance.IsNormalGame())
                return false;

            Dictionary<int, PropItem> resultData = null;
            // Only auto-use props not yet used this run are matched, and each is applied once.
            resultData = GetPropItem(type, condition, true);
            if (resultData.Count > 0)
            {
                foreach (var item in resultData)
                {
                    AddUsePropID(item.Key, 1);
                    List<EffectValue> list = GetEffectConfig(item.Key);
                    foreach (EffectValue effect in list)
                    {
                        EffectEventManager.Instance.TriggerEvent(effect.effectType, (float)effect.value);
                        flag = true;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 满足条件的道具进行赛场展示
        /// </summary>
        /// <returns>Dictionary<int, PropItem></returns>
        public Dictionary<int, PropItem> GetCurrentModeData(MissionType type) 
        {
            Dictionary<int, PropItem> resultData = new Dictionary<int, PropItem>();
            // Stock is not checked here, so props the player has none of are included too; the
            // only filter is whether an item's use places contain the mission type.
            foreach (var item in props)
            {
                // The config is held as a base type and cast back to ItemConfig; entries without
                // one are skipped.
                ItemConfig config = (ItemConfig)item.Value.config;
                if (config == null)
                    continue;
                foreach (var p in config.GetUsePlaceList)
                {
                    if (p == (int)type)
                    {
                        resultData.Add(item.Key, item.Value);
                    }
                }
            }
            return resultData;
        }

        /// <summary>
        /// Whether exist props by the specified type,condition  .
        /// </summary>
        /// <param name="type">类型.</param>
        /// <param name="condition">条件</param>
        public bool IsHavePropItem(MissionType type, int condition) 
        {
            // Unlike GetPropItem, this ignores the auto-use flag and the used-this-run list, so it
            // answers whether any stocked prop fits the type and condition at all.
            foreach (var item in props)
            {
                ItemConfig config = (ItemConfig)item.Value.config;
                if (config == null)
                    continue;
                if (condition != config.condition)
                    continue;
                foreach (var p in config.GetUsePlaceList)
                {
                    if (p == (int)type && item.Value.amount > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 满足条件的道具
        /// </summary>
        /// <returns>满足条件的道具</returns>
        /// <param name="type">类型.</param>
        /// <param name="condition">条件.</param>
        /// <param name="autoUse">是否自动使用</param>
        public Dictionary<int, PropItem> GetPropItem(MissionType type, int condition, bool autoUse = false)
        {
            Dictionary<int, PropItem> resultData = new Dictionary<int, PropItem>();
            foreach (var item in props)
            {
                // Props already used in this run stay excluded until UsedPropIDList is cleared.
                if (UsedPropIDList.ContainsKey(item.Key))
                    continue;
                ItemConfig config = (ItemConfig)item.Value.config;
                if (config == null)
                    continue;
                if (condition != config.condition)
                    continue;
                foreach (var p in config.GetUsePlaceList)
                {
                    // All three must hold: the use place equals the mission type, stock is
                    // positive, and the item's autoUse flag equals the requested one. With autoUse
                    // false, only manual props are returned.
                    if (p == (int)type &&
                        item.Value.amount > 0 &&
                        config.autoUse == autoUse)
                    {
                        resultData.Add(item.Key, item.Value);
                    }
                }
            }
            return resultData;
        }

        public List<EffectValue> GetEffectConfig(int itemID)
        {
            // Takes one unit of in-memory stock and returns one EffectValue per effect id of the
            // item, each carrying the item config's single value rather than a value per effect.
            // For a missing item or zero stock, the list is empty and nothing is decremented.
            List<EffectValue> list = new List<EffectValue>();

            PropItem item = null;
            props.TryGetValue(itemID, out item);

            if (item != null && item.amount > 0)
            {
                item.amount--;

                ItemConfig iconfig = (ItemConfig)item.config;
                List<int> effectids = iconfig.GetEffectIDList;
                foreach (var effectid in effectids)
                {
                    EffectConfig econfig = ConfigManager.getEffectConfig(effectid);

                    EffectValue value = new EffectValue();
                    value.id = effectid;
                    value.name = econfig.name;
                    value.discribe = econfig.describe;

                    value.effectType = econfig.effectType;
                    value.value = iconfig.value;

                    list.Add(value);
                }
            }

            return list;
        }

        //game dead
        public void ReSetUsePropItem()
        {
            // Shakes the camera with 0.5, 0.5 and marks the player dead; the used-prop list is not
            // touched.
            GameCameraController.Instance.SetCameraShake(0.5f, 0.5f);
            GamePlayer.Instance.Status = GamePlayer.PlayerStatus.Dead;
        }
          
        //before game
        public void ReSetPropsStore() 
        {
            UsedPropIDList.Clear();
        }
        
        //Use Item
        public void UsePropItem(MissionType type, int condition)
        {
            bool usePropSucceed = false;
            // Condition 1 means the player is never killed here: with nothing applied and no
            // stocked match, the method simply returns.
            bool useProp = condition == 1 ? true : false;

            Dictionary<int, PropItem> resultData = null;
            // Matched auto-use props are applied according to how many there are, in the
            // dictionary's enumeration order; a single match is applied as is.
            resultData = GetPropItem(type,condition, true);
            if (resultData.Count > 0)
            {
                if (resultData.Count == 1)
                {
                    var item = resultData.ElementAt(0);
                    aplayEffect(item);
                    usePropSucceed = true;
                }
                else if(resultData.Count == 2)
                {
                    // With two matches, both are applied when the first is a shield; otherwise
                    // only the second is applied.
                    var item = resultData.ElementAt(0);
                    var item2 = resultData.ElementAt(1);
                    if (item.Value.subclass == ItemDefine.ItemType.Shield)
                    {
                        aplayEffect(item);
                        aplayEffect(item2);
                    }
                    else
                    {
                        aplayEffect(item2);
                    }
                    usePropSucceed = true;
                }
                else if (resultData.Count == 3)
                {
                    // With three matches, the first and third are applied only when the first is a
                    // shield; otherwise nothing is applied and usePropSucceed stays false, so the
                    // fallbacks below run.
                    var item = resultData.ElementAt(0);
                    var item2 = resultData.ElementAt(1);
                   var item3 = resultData.ElementAt(2);

                    if (item.Value.subclass == ItemDefine.ItemType.Shield)
                    {
                        aplayEffect(item);
                        aplayEffect(item3);
                        usePropSucceed = true;
                    }



                }

                // usePropSucceed is set only where an effect was applied above; it skips the
                // prompt and the death below.
            }

            //已经拥有道具
            if (!usePropSucceed && IsHavePropItem(type, condition))
            {
                // Passes the condition to the panel before showing it, then returns, so the death
                // branch below is skipped while the player chooses.
                PropUsePanel.Instance.CurrentCondition = condition;
                PanelManager.Instance.ShowPanel<PropUsePanel>(PanelType.PropUsePanel);
                return;
            }
           
            //没有弹框不使用&&也没有道具系统
            if (!useProp && !usePropSucceed)
            {
                // Reached when the condition is not 1, nothing was applied and no stocked prop
                // matches; ReSetUsePropItem sets Dead again and adds the camera shake.
                GamePlayer.Instance.Status = GamePlayer.PlayerStatus.Dead;
                Instance.ReSetUsePropItem();
            }
        }

        /// <summary>
        /// Does the same steps as one pass of UseAutoProp's loop: records the use in UsedPropIDList
        /// and PropRecord, takes one unit of in-memory stock, then fires each effect with its value
        /// as a float.
        /// </summary>
        private void aplayEffect(KeyValuePair<int,PropItem>val)
        {
            AddUsePropID(val.Key, 1);
            List<EffectValue> list = GetEffectConfig(val.Key);
            foreach (EffectValue effect in list)
            {
                EffectEventManager.Instance.TriggerEvent(effect.effectType, (float)effect.value);
            }


        }
    }
}
