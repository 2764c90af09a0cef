/*
 * Prop item whose config constructor copies the id, sets amount to zero, and takes subclass from
 * the config's type; the config must be an ItemConfig.
 */
using Assets.Scripts.Config;

public class PropItem : BaseItem
{
	public ItemDefine.ItemType subclass;
	public int price;
	public int priceType;        
	public int discount;          

    public int shopID;

    /// <summary>
    /// 构造函数
    /// </summary>
    public PropItem()
    {
    	
    }
    public PropItem(ConfigBase config)
    {
    	this.config = config;
    	
    	id = config.id;
    	amount = 0;
    	
    	ItemConfig item = (ItemConfig)config;
    	
    	subclass = (ItemDefine.ItemType)item.type;
    	
    }



}
