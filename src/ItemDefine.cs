/*
 * Shared item constants and enums: path format strings and pool names for spawning, category and
 * type codes, and GetGeneralItemType, which maps a detailed ItemType to its ItemGeneralType by
 * numeric range. ItemType codes are grouped in blocks of a thousand, each bracketed by a Start and
 * an End marker. GetGeneralItemType relies only on those markers, so any value strictly between a
 * pair is classed with that group even if it has no name.
 */
using System;

public class ItemDefine
{
    /// <summary>
    /// Path constants hold a composite-format {0} slot for the prefab name; ITEM_BLOCK_POOL_NAME is
    /// the PoolManager key that ItemBlockRoot looks up.
    /// </summary>
    public const string ITEM_PREFAB_PATH = "Prefab/Environment/Item/Common/{0}";
    public const string ITEM_POOL_NAME = "Item";

    public const string CURRENCY_BLOCK_PREFAB_PATH = "Prefab/Environment/Item/ItemBlock/{0}";
    public const string ITEM_BLOCK_POOL_NAME = "ItemBlock";

    public const string OBSTACLE_PREFAB_PATH = "Prefab/Environment/Obstacle/{0}";
    public const string OBSTACLE_POOL_NAME = "Obstacle";

    public const string Animal_PREFAB_PATH = "Prefab/Animal/{0}";

    public enum CalculateType
    {
        None = 0,
        Prop = 1,       // 道具
        Distance = 2,    // 距离
        CharacterEffect = 3,    // 人物加成
    }

    public enum ItemLevel
    {
        DefaultLevel = 0,
        BigLevel = 1,
        SuperLevel = 2,
    }

    /// <summary>
    /// Compared as an int with ItemBlockConfig.itemBlockType in
    /// ItemManager.GetItemBlockListIdWithType; None is the zero default.
    /// </summary>
    public enum ItemBlockUnitType
    {
        None = 0,
        ItemBlockUnit_1 = 1,  
        ItemBlockUnit_2 = 2,
        ItemBlockUnit_3 = 3,
        ItemBlockUnit_4 = 4,
        ItemBlockUnit_5 = 5,
        ItemBlockUnit_6 = 6,
        ItemBlockUnit_7 = 7,
        ItemBlockUnit_8 = 8,
        ItemBlockUnit_9 = 9,
        ItemBlockUnit_10 = 10,
        ItemBlockUnit_11 = 11,
    }

    /// <summary>
    /// Compared as an int with ItemBlockConfig.fitTrackBlockType in
    /// ItemManager.RandomItemBlockIdWithType, where None means no extra filtering; the named values
    /// are plain codes from 1001 to 1040.
    /// </summary>
    public enum ItemBlockLimitType
    {
        None = 0,

        ItemBlockLimit_1001 = 1001,
        ItemBlockLimit_1002 = 1002,
        ItemBlockLimit_1003 = 1003,
        ItemBlockLimit_1004 = 1004,
        ItemBlockLimit_1005 = 1005,
        ItemBlockLimit_1006 = 1006,
        ItemBlockLimit_1007 = 1007,
        ItemBlockLimit_1008 = 1008,
        ItemBlockLimit_1009 = 1009,
        ItemBlockLimit_1010 = 1010,
        ItemBlockLimit_1011 = 1011,
        ItemBlockLimit_1012 = 1012,
        ItemBlockLimit_1013 = 1013,
        ItemBlockLimit_1014 = 1014,
        ItemBlockLimit_1015 = 1015,
        ItemBlockLimit_1016 = 1016,
        ItemBlockLimit_1017 = 1017,
        ItemBlockLimit_1018 = 1018,
        ItemBlockLimit_1019 = 1019,
        ItemBlockLimit_1020 = 1020,
        ItemBlockLimit_1021 = 1021,
        ItemBlockLimit_1022 = 1022,
        ItemBlockLimit_1023 = 1023,
        ItemBlockLimit_1024 = 1024,
        ItemBlockLimit_1025 = 1025,
        ItemBlockLimit_1026 = 1026,
        ItemBlockLimit_1027 = 1027,
        ItemBlockLimit_1028 = 1028,
        ItemBlockLimit_1029 = 1029,
        ItemBlockLimit_1030 = 1030,
        ItemBlockLimit_1031 = 1031,
        ItemBlockLimit_1032 = 1032,
        ItemBlockLimit_1033 = 1033,
        ItemBlockLimit_1034 = 1034,
        ItemBlockLimit_1035 = 1035,
        ItemBlockLimit_1036 = 1036,
        ItemBlockLimit_1037 = 1037,
        ItemBlockLimit_1038 = 1038,
        ItemBlockLimit_1039 = 1039,
        ItemBlockLimit_1040 = 1040,
    }

    /// <summary>
    /// Max is 5, one past SettleAccount.
    /// </summary>
    public enum PropUseTime
    {
        None = 0,
        StartGame = 1,
        InGame = 2,
        EndGame = 3,
        SettleAccount = 4,
        Max = 5
    }

    /// <summary>
    /// ItemStorage.CreateItemStorage rejects None and Max, so only values 1 to 10 can name a
    /// storage. Prop, SpecialItem, Animal, AssistTool and Custom times 1000 give the Start markers
    /// of their ItemType groups.
    /// </summary>
    public enum ItemGeneralType
    { 
        None = 0,
        Currency = 1,//货币
        Prop = 2,//道具
        FoodMaterial = 3,//食材
        Obstacle = 4,//障碍
        SpecialItem = 5,
        Animal = 6,
        AssistTool = 7,//辅助道具
        Custom = 8,
        Exchange = 9,//兑换券
        Card = 10, //兑换卡

        Max = 11,
    }


    /// <summary>
    /// Within each group the Start and End members are markers, not items, and GetGeneralItemType
    /// treats only values strictly between them as members.
    /// </summary>
    public enum ItemType
    {
        None = 0,
        /// <summary>
        /// This group starts at the literal 1000, so Vegetables is 1001 and the members run from
        /// 1001 to 1006.
        /// </summary>
        FootMaterialSubclassStart = 1000,
        Vegetables = FootMaterialSubclassStart+1,
        Meat = FootMaterialSubclassStart+2,
        Sweet = FootMaterialSubclassStart+3,
        Friut = FootMaterialSubclassStart+4,
        Noodle = FootMaterialSubclassStart + 5,
        Flavouring = FootMaterialSubclassStart+6,
        FootMaterialSubclassEnd = FootMaterialSubclassStart+7,


        /// <summary>
        /// Derived from ItemGeneralType.Prop, so the start is 2 * 1000 = 2000 and Shield is 2001.
        /// </summary>
        PropSubclassStart = (int)ItemGeneralType.Prop * 1000,
        Shield = PropSubclassStart + 1,
        CoinPromote = PropSubclassStart+2,
        Giant = PropSubclassStart+3,
        AutoPickUpAll = PropSubclassStart+4,
        AutoPickUpTarget = PropSubclassStart+5,
        Sprint = PropSubclassStart+6,
        Fly = PropSubclassStart+7,
        FloatingPlate = PropSubclassStart + 8,
        RepairResult = PropSubclassStart + 9,
        /// <summary>
        /// Offsets 10 and 11 have no names, but 2010 and 2011 still fall inside the open range 2000
        /// to 2013 and classify as Prop.
        /// </summary>
        AttackMissile = PropSubclassStart + 12, //攻击导弹
        PropSubclassEnd = PropSubclassStart + 13,
        ObstacleSubclassStart = 3000,
        Stump = ObstacleSubclassStart + 1,
        Rock = ObstacleSubclassStart + 2,
        Mushroom = ObstacleSubclassStart + 3,
        Panda = ObstacleSubclassStart + 4,
        Ghost = ObstacleSubclassStart + 5,
        Monkey = ObstacleSubclassStart + 6,
        /// <summary>
        /// Offset 7 has no member, yet 3007 would still classify as Obstacle.
        /// </summary>
        Censer = ObstacleSubclassStart + 8,
        Stove = ObstacleSubclassStart + 9,
        Teapot = ObstacleSubclassStart+10, //茶壶
        Bowl = ObstacleSubclassStart+11,//黄金碗
        Step = ObstacleSubclassStart + 12,//垫脚台
        DieObstacle = ObstacleSubclassStart + 13,//致死障碍物
        Missile = ObstacleSubclassStart + 14,//歼击机
        SpringBoard = ObstacleSubclassStart + 15,//跳板
        FloatingBrick = ObstacleSubclassStart + 16,//浮动砖
        Rabbit = ObstacleSubclassStart + 17,//兔子
        PinBall = ObstacleSubclassStart + 18,//弹珠
        FaerieFire = ObstacleSubclassStart + 19,//鬼火
        AniamlBrick = ObstacleSubclassStart + 20,//小动物障碍
        ObstacleSubclassEnd = ObstacleSubclassStart+21,

        CurrencySubclassStart = 4000,
        Coins = CurrencySubclassStart + 1,
        Diamond = CurrencySubclassStart + 2,
        RMB = CurrencySubclassStart + 3,
        Credits = CurrencySubclassStart + 4,   //积分
        //金身眼泪
        SliverCoins = CurrencySubclassStart+5,
        //金身血泪
        CopperCoins = CurrencySubclassStart + 6,
        /// <summary>
        /// CurrencySubclassEnd is 4007, so Coins 4001, SliverCoins 4005 and CopperCoins 4006 all
        /// classify as Currency.
        /// </summary>
        CurrencySubclassEnd = CurrencySubclassStart + 7,


        SpecialItemStart = (int)ItemGeneralType.SpecialItem * 1000,
        /// <summary>
        /// Named members begin at offset 7, yet the range check accepts every value from 5001 to
        /// 5010.
        /// </summary>
        FlyGold01 = SpecialItemStart + 7,
        FlyGold02 = SpecialItemStart + 8,
        FlyGold03 = SpecialItemStart + 9,
        FlyGold04 = SpecialItemStart + 10,
        SpecialItemEnd = SpecialItemStart + 11,

        AnimalItemStart = (int)ItemGeneralType.Animal*1000,
        AnimalMonkey = AnimalItemStart+1,
        AnimalRabbit  = AnimalItemStart+2,
        AnimalPig     = AnimalItemStart+3,
        AnimalDuck    = AnimalItemStart+4,
        AnimalMouse   =AnimalItemStart+5,
        AnimalPalmCivet = AnimalItemStart+6,
        AnimalItemEnd = AnimalItemStart+7,

        AssistToolStart = (int)ItemGeneralType.AssistTool*1000,
        FloatingBoard = AssistToolStart+1,
        GoldChests = AssistToolStart+2,
        SilverChests= AssistToolStart+3,
        LightningBall= AssistToolStart+4,
        BossTransferGate = AssistToolStart+5,
        AwardTransferGate = AssistToolStart+6,
        Raccoon = AssistToolStart+7,
        RoadBoard = AssistToolStart+8,
        Door = AssistToolStart+9,
        SwitchCloud = AssistToolStart+10,
        AssistToolEnd = AssistToolStart+11,



        CustomStart = (int)ItemGeneralType.Custom*1000,
        Flame = CustomStart+1,
        Water = CustomStart+2,
        Knife = CustomStart+3,
        Rubbish = CustomStart+4,
        CustomEnd = CustomStart+5,

        
        /// <summary>
        /// The Card and Exchange starts are the literals 9000 and 10000 rather than being derived
        /// from ItemGeneralType.
        /// </summary>
        CardStart = 9000,
        CardXiongDa = CardStart+1,
        CardXiongEr = CardStart+2,
        CardGTQ = CardStart+3,
        CardGun = CardStart+4,
        CardEnd = CardStart+5,


        ExchangeStart = 10000,
        Card5Yuan = ExchangeStart+1,
        Card10Yuan = ExchangeStart+2,
        Card20Yuan = ExchangeStart+3,
        ExchangeEnd = ExchangeStart+4,
       
    }

    /// <summary>
    /// Tests each open interval (Start, End) in turn; the intervals do not overlap, so at most one
    /// can match. Example: Coins is 4001, which lies in (4000, 4007) and yields Currency.
    /// CurrencySubclassStart itself, None, or an unlisted value such as 1500 matches no interval
    /// and yields None.
    /// </summary>
    public static ItemGeneralType GetGeneralItemType(ItemType sType)
    {
        int tItemType = (int)sType;
        ItemGeneralType tItemGeneralType = ItemGeneralType.None;
        if (tItemType > (int)ItemType.CurrencySubclassStart && tItemType < (int)ItemType.CurrencySubclassEnd)
        {
            tItemGeneralType = ItemGeneralType.Currency;
        }
        else if (tItemType > (int)ItemType.FootMaterialSubclassStart && tItemType < (int)ItemType.FootMaterialSubclassEnd)
        {
            tItemGeneralType = ItemGeneralType.FoodMaterial;
        }
        else if (tItemType > (int)ItemType.PropSubclassStart && tItemType < (int)ItemType.PropSubclassEnd)
        {
            tItemGeneralType = ItemGeneralType.Prop;
        }
        else if (tItemType > (int)ItemType.ObstacleSubclassStart && tItemType < (int)ItemType.ObstacleSubclassEnd)
        {
            tItemGeneralType = ItemGeneralType.Obstacle;
        }
        else if (tItemType > (int)ItemType.SpecialItemStart && tItemType < (int)ItemType.SpecialItemEnd)
        {
            tItemGeneralType = ItemGeneralType.SpecialItem;
        }
        else if (tItemType > (int)ItemType.AnimalItemStart && tItemType < (int)ItemType.AnimalItemEnd)
        {
            tItemGeneralType = ItemGeneralType.Animal;
        }
        else if (tItemType > (int)ItemType.AssistToolStart && tItemType < (int)ItemType.AssistToolEnd)
        {
            tItemGeneralType = ItemGeneralType.AssistTool;
        }
        else if (tItemType > (int)ItemType.CustomStart && tItemType < (int)ItemType.CustomEnd)
        {
            tItemGeneralType = ItemGeneralType.Custom;
        }
        else if (tItemType > (int)ItemType.ExchangeStart && tItemType < (int)ItemType.ExchangeEnd)
        {
            tItemGeneralType = ItemGeneralType.Exchange;
        }
        else if (tItemType > (int)ItemType.CardStart && tItemType < (int)ItemType.CardEnd)
        {
            tItemGeneralType = ItemGeneralType.Card;
        }

        return tItemGeneralType;

    }
}
