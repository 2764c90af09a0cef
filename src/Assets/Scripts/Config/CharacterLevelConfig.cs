/*
 * Data row for one character level, with the cost to reach it and per-effect addition values.
 */
using System;

namespace Assets.Scripts.Config
{
    public class CharacterLevelConfig
    {
	    public int id;
	    public int cost_type;             //道具类型，0是金币，1是钻石，2道具
	    public int cost;                  //升级单价
	    public Single gold_a;
	    public Single biaoxian_a;
	    public Single citie_a;
	    public Single feibi_a; 
	    public Single juren_a;
	    public Single chongci_a;
	    public Single futi_a;

        public Single getEffectAddition(ItemDefine.ItemType type)
        {
            // Both auto-pickup types share citie_a; Giant maps to juren_a, Sprint to chongci_a and
            // FloatingPlate to futi_a, and any other type returns 0, so gold_a, biaoxian_a and
            // feibi_a are never returned here.
            switch (type)
            {
                case ItemDefine.ItemType.Giant:
                    return this.juren_a;
                case ItemDefine.ItemType.AutoPickUpAll:
                case ItemDefine.ItemType.AutoPickUpTarget:
                    return this.citie_a;
                case ItemDefine.ItemType.Sprint:
                    return this.chongci_a;
                case ItemDefine.ItemType.FloatingPlate:
                    return this.futi_a;
                default:
                    return 0;
            }
        }
    }
}
