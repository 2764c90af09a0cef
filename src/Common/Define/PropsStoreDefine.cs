/*
 * Numeric codes for which shop a purchase came from, matching values stored in
 * LastPurchaseItemType.
 */
namespace Common.Define
{
    /// <summary>
    /// 商店购买的物品种类,存入PropsStoreManager.LastPurchaseItemType:
    /// 1是道具商店的道具,2是体力商店(HPShopConfig)的体力
    /// </summary>
    public class PropsStoreDefine
    {
        public enum PropsType
        {
            PropItem = 1,
            HPShopItem = 2,
        }
    }
}
