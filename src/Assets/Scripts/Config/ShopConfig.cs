using Assets.Scripts.Config;

namespace Assets.Scripts.Config
{
    /// <summary>
    /// coinType and cost apply to a single item. discount is a plain integer.
    /// </summary>
    public class ShopConfig : ConfigBase
    {
        public int itemType; //物品类型
        public int itemID; //商品ID
        public int shopType; //商品类型
        public int coinType; //单个物品的货币类型
        public int cost;//价格
        public int discount;//折扣数
    }
}
