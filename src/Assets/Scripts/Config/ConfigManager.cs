/*
 * Holds the game's configuration tables in static dictionaries keyed by int. It fills them from
 * CSV files that share one path prefix and answers lookups from the rest of the game.
 * LoadAllConfig is the entry point: it empties most tables, then reads one file per table through
 * RecordCSV, naming the column whose value becomes each row's key. The getters only read these
 * shared dictionaries, so until loading has run most of them return null, a default or an empty
 * list. Lookups come in three shapes: direct key lookups, linear scans that match on a row field,
 * and list builders that copy a table's values or keys into a new list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Assets.Scripts.Config
{
    #region imp =========== magic =========== Config  : declaration
    /// <summary>
    /// Being static, every caller shares one set of tables for the whole process. Reloading clears
    /// and refills the same dictionary objects rather than swapping in new ones, so references
    /// handed out by GetHpShopConfigDic or GetCharacterConfig() see the reloaded contents.
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// Must run before any getter gives useful results. For each file it passes CSVpath plus a
        /// file name, the target dictionary and the name of the key column. For example, CSVpath +
        /// "Item" gives "Config/Item", and those rows are keyed by their id column.
        /// </summary>
        public static void LoadAllConfig()
        {
            // Clearing first lets a repeated call rebuild these tables from the files instead of
            // adding onto what an earlier call loaded.
            itemConfig.Clear();
            itemPlaceConfig.Clear();
            effectConfig.Clear();
            terrainConfig.Clear();
            terrianBlockConfig.Clear();
            energyConfig.Clear();
            roomConfig.Clear();
            taskConfig.Clear();
            shopConfig.Clear();
            errorConfig.Clear();
            hpShopConfig.Clear();
            characterConfig.Clear();
            characterLevelConfig.Clear();
            trackBlockSegmentConfig.Clear();
            trackBlockConfig.Clear();
            trackBlockSegmentDiffcultyConfig.Clear();
            blockBaseConfig.Clear();
            levelConfig.Clear();
            menuConfig.Clear();
            zoneConfig.Clear();
            provinceConfig.Clear();
            itemBlockConfig.Clear();
            bossConfig.Clear();
            bossAttackTypeConfig.Clear();
            attackPropConfig.Clear();
            skyConfig.Clear();
            skyForegroundConfig.Clear();
            particleEffectConfig.Clear();
            coinShopConfig.Clear();
            mountConfig.Clear();
            diamondShopConfig.Clear();
            petLevelConfig.Clear();
            RecordCSV.ReadFromCsvFileFromResources<int, ItemConfig>(CSVpath + "Item", itemConfig, "id", true);
            // ItemPlace rows are keyed by their itemId column, not by id, and this load passes
            // false as its last argument where most loads pass true.
            RecordCSV.ReadFromCsvFileFromResources<int, ItemPlaceConfig>(CSVpath + "ItemPlace", itemPlaceConfig, "itemId", false);
            RecordCSV.ReadFromCsvFileFromResources<int, EffectConfig>(CSVpath + "Effect", effectConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, TerrainConfig>(CSVpath + "Road", terrainConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, TerrianBlockConfig>(CSVpath + "RoadBlock", terrianBlockConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, EnergyConfig>(CSVpath + "Energy", energyConfig, "id", true);
            // Like ItemPlace, the room load passes false as its last argument.
            RecordCSV.ReadFromCsvFileFromResources<int, RoomConfig>(CSVpath + "room", roomConfig, "id", false);
            RecordCSV.ReadFromCsvFileFromResources<int, TaskConfig>(CSVpath + "task", taskConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, ShopConfig>(CSVpath + "shop", shopConfig, "id", true);
            // Error codes are keyed by their Value column, so GetErrorCodeConfig takes that value
            // as its key.
            RecordCSV.ReadFromCsvFileFromResources<int, ErrorCodeConfig>(CSVpath + "error_code", errorConfig, "Value", true);
            RecordCSV.ReadFromCsvFileFromResources<int, HPShopConfig>(CSVpath + "hp", hpShopConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, CharacterConfig>(CSVpath + "player", characterConfig, "id", true);
            // playerlevel rows are keyed by their id column, and that is the key
            // GetCharaterLevelConfig looks up with its level argument.
            RecordCSV.ReadFromCsvFileFromResources<int, CharacterLevelConfig>(CSVpath + "playerlevel", characterLevelConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, TrackBlockSegmentConfig>(CSVpath + "TrackBlockSegment", trackBlockSegmentConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, TrackBlockConfig>(CSVpath + "TrackBlock", trackBlockConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, TrackBlockSegmentDifficultyConfig>(CSVpath + "TrackBlockSegmentDifficulty", trackBlockSegmentDiffcultyConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, BlockBaseConfig>(CSVpath + "BlockBase", blockBaseConfig, "id", true);
            // camp_segment and camp_difficulty reuse the segment and difficulty row types. They
            // load into their own tables, nsTBconfig and nsTBDicconfig, apart from
            // TrackBlockSegment and TrackBlockSegmentDifficulty.
            RecordCSV.ReadFromCsvFileFromResources<int, TrackBlockSegmentConfig>(CSVpath + "camp_segment", nsTBconfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, TrackBlockSegmentDifficultyConfig>(CSVpath + "camp_difficulty", nsTBDicconfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, LevelConfig>(CSVpath + "Level", levelConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, MenuConfig>(CSVpath + "Menu", menuConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, ZoneConfig>(CSVpath + "Zone", zoneConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, ProvinceConfig>(CSVpath + "Province", provinceConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, ItemBlockConfig>(CSVpath + "ItemBlock", itemBlockConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, BossConfig>(CSVpath + "Boss", bossConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, BossAttackTypeConfig>(CSVpath + "BossAttackType", bossAttackTypeConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, AttackPropConfig>(CSVpath + "AttackProp", attackPropConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, SkyConfig>(CSVpath + "Sky", skyConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, SkyForegroundConfig>(CSVpath + "SkyForeground", skyForegroundConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, ParticleEffectsConfig>(CSVpath + "ParticleEffects", particleEffectConfig, "id", true);
            // The diamond and coin shops use different row types, but each has a coin field that
            // the range-search getters below compare.
            RecordCSV.ReadFromCsvFileFromResources<int, CurrencyShopConfig>(CSVpath + "shop_diamond", diamondShopConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, CurrencyShopCoinConfig>(CSVpath + "shop_coin", coinShopConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, MountConfig>(CSVpath + "Mount", mountConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, PlayerGiftIDConfig>(CSVpath + "PlayerGiftId", playerGiftConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, PlayerIDConfig>(CSVpath + "PlayerID", playerIDConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, TipsConfig>(CSVpath + "Tips", tipsConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, PetConfig>(CSVpath + "Pet", petConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, PetLevelConfig>(CSVpath + "PetLevel", petLevelConfig, "id", true);
            RecordCSV.ReadFromCsvFileFromResources<int, SigninRewardConfig>(CSVpath + "SignInReward", signinRewardConfig, "id", true);

        }

        /// <summary>
        /// Folder prefix joined to every file name in LoadAllConfig.
        /// </summary>
        public const string CSVpath = "Config/";

        /// <summary>
        /// Each table maps the key column chosen in LoadAllConfig to one parsed row. In this class
        /// the tables are created once here and only cleared and refilled afterwards, so they are
        /// never null.
        /// </summary>
        static Dictionary<int, ItemConfig> itemConfig = new Dictionary<int, ItemConfig>();
        static Dictionary<int, ItemPlaceConfig> itemPlaceConfig = new Dictionary<int, ItemPlaceConfig>();
        static Dictionary<int, EffectConfig> effectConfig = new Dictionary<int, EffectConfig>();
        static Dictionary<int, TaskConfig> taskConfig = new Dictionary<int, TaskConfig>();
        static Dictionary<int, TerrainConfig> terrainConfig = new Dictionary<int, TerrainConfig>();
        static Dictionary<int, TerrianBlockConfig> terrianBlockConfig = new Dictionary<int, TerrianBlockConfig>();
        static Dictionary<int, EnergyConfig> energyConfig = new Dictionary<int, EnergyConfig>();
        static Dictionary<int, RoomConfig> roomConfig = new Dictionary<int, RoomConfig>();
        static Dictionary<int, ShopConfig> shopConfig = new Dictionary<int, ShopConfig>();
        static Dictionary<int, ErrorCodeConfig> errorConfig = new Dictionary<int, ErrorCodeConfig>();
        static Dictionary<int, HPShopConfig> hpShopConfig = new Dictionary<int, HPShopConfig>();

        static Dictionary<int, CharacterConfig> characterConfig = new Dictionary<int, CharacterConfig>();
        static Dictionary<int, CharacterLevelConfig> characterLevelConfig = new Dictionary<int, CharacterLevelConfig>();

        /// <summary>
        /// Coin and diamond shop tables, read by the range-search getters that walk consecutive
        /// ids.
        /// </summary>
        static Dictionary<int, CurrencyShopCoinConfig> coinShopConfig = new Dictionary<int, CurrencyShopCoinConfig>();
        static Dictionary<int, CurrencyShopConfig> diamondShopConfig = new Dictionary<int, CurrencyShopConfig>();

        static Dictionary<int, TrackBlockConfig> trackBlockConfig = new Dictionary<int, TrackBlockConfig>();
        static Dictionary<int, TrackBlockSegmentConfig> trackBlockSegmentConfig = new Dictionary<int, TrackBlockSegmentConfig>();
        static Dictionary<int, TrackBlockSegmentDifficultyConfig> trackBlockSegmentDiffcultyConfig = new Dictionary<int, TrackBlockSegmentDifficultyConfig>();
        static Dictionary<int, BlockBaseConfig> blockBaseConfig = new Dictionary<int, BlockBaseConfig>();

        /// <summary>
        /// Tables for the camp_segment and camp_difficulty files, with the same row types as the
        /// TrackBlockSegment tables above but separate contents.
        /// </summary>
        static Dictionary<int, TrackBlockSegmentConfig> nsTBconfig = new Dictionary<int, TrackBlockSegmentConfig>();
        static Dictionary<int, TrackBlockSegmentDifficultyConfig> nsTBDicconfig = new Dictionary<int, TrackBlockSegmentDifficultyConfig>();

        static Dictionary<int, LevelConfig> levelConfig = new Dictionary<int, LevelConfig>();
        static Dictionary<int, MenuConfig> menuConfig = new Dictionary<int, MenuConfig>();
        static Dictionary<int, ProvinceConfig> provinceConfig = new Dictionary<int, ProvinceConfig>();
        static Dictionary<int, ZoneConfig> zoneConfig = new Dictionary<int, ZoneConfig>();
        static Dictionary<int, ItemBlockConfig> itemBlockConfig = new Dictionary<int, ItemBlockConfig>();
        static Dictionary<int, BossConfig> bossConfig = new Dictionary<int, BossConfig>();
        static Dictionary<int, BossAttackTypeConfig> bossAttackTypeConfig = new Dictionary<int, BossAttackTypeConfig>();
        static Dictionary<int, AttackPropConfig> attackPropConfig = new Dictionary<int, AttackPropConfig>();
        static Dictionary<int, SkyConfig> skyConfig = new Dictionary<int, SkyConfig>();
        static Dictionary<int, SkyForegroundConfig> skyForegroundConfig = new Dictionary<int, SkyForegroundConfig>();
        static Dictionary<int, ParticleEffectsConfig> particleEffectConfig = new Dictionary<int, ParticleEffectsConfig>();
        static Dictionary<int, MountConfig> mountConfig = new Dictionary<int, MountConfig>();
        static Dictionary<int, PlayerGiftIDConfig> playerGiftConfig = new Dictionary<int, PlayerGiftIDConfig>();
        static Dictionary<int, PlayerIDConfig> playerIDConfig = new Dictionary<int, PlayerIDConfig>();
        static Dictionary<int, TipsConfig> tipsConfig = new Dictionary<int, TipsConfig>();
        static Dictionary<int, PetConfig> petConfig = new Dictionary<int, PetConfig>();
        static Dictionary<int, PetLevelConfig> petLevelConfig = new Dictionary<int, PetLevelConfig>();

        static Dictionary<int, SigninRewardConfig> signinRewardConfig = new Dictionary<int, SigninRewardConfig>();

        /// <summary>
        /// Direct key lookup: TryGetValue leaves the out variable null when the id is absent, so a
        /// missing id returns null without logging. Most single-row getters below follow this same
        /// pattern.
        /// </summary>
        public static ItemConfig GetItemConfig(int id)
        {
            ItemConfig itemConfig1 = null;
            itemConfig.TryGetValue(id, out itemConfig1);
            return itemConfig1;
        }

        /// <summary>
        /// Scans all items and returns the first whose type equals the enum's integer value.
        /// Dictionary enumeration order is not specified, so when several rows share a type, for
        /// example one per level, which of them comes back cannot be relied on. Returns null,
        /// without logging, when no row matches.
        /// </summary>
        public static ItemConfig getItemConfig(ItemDefine.ItemType itemType)
        {
            int type = (int)itemType;
            ItemConfig itemConfig1 = null;
            foreach (var item in itemConfig)
            {
                if (item.Value.type == type)
                {
                    itemConfig1 = item.Value;
                    break;
                }
            }
            return itemConfig1;
        }

        /// <summary>
        /// Returns the row matching both type and level; unlike the enum overload, it logs an error
        /// before returning null when nothing matches. Example: with rows (type 3, level 1) and
        /// (type 3, level 2), the arguments (3, 2) return the second row, while (3, 4) logs and
        /// returns null.
        /// </summary>
        public static ItemConfig getItemConfig(int type, int Level)
        {
            foreach (var item in itemConfig)
            {
                if (item.Value.type == type && item.Value.level == Level)
                {
                    return item.Value;
                }
            }

            Log.Error("getItemConfig config is null");
            return null;
        }

        /// <summary>
        /// Copies the item keys into a new list, so callers can change the list without touching
        /// the table; the order follows the dictionary's enumeration.
        /// </summary>
        public static List<int> GetItemConfigIdList()
        {
            List<int> idList = new List<int>();
            foreach (int id in itemConfig.Keys)
            {
                idList.Add(id);
            }
            return idList;
        }

        /// <summary>
        /// Takes an item id because this table was loaded with itemId as its key column.
        /// </summary>
        public static ItemPlaceConfig GetItemPlaceConfig(int itemId)
        {
            ItemPlaceConfig config = null;
            itemPlaceConfig.TryGetValue(itemId, out config);
            return config;
        }

        /// <summary>
        /// List getters like this one return a fresh list holding the same row objects. Reordering
        /// or removing entries affects only that list, but changing a row's fields changes the
        /// shared table.
        /// </summary>
        public static List<ItemPlaceConfig> GetItemPlaceConfigList()
        {
            List<ItemPlaceConfig> list = new List<ItemPlaceConfig>();
            list.AddRange(itemPlaceConfig.Values);
            return list;
        }

        /// <summary>
        /// Direct lookup by key; returns null for an unknown id.
        /// </summary>
        public static EffectConfig getEffectConfig(int id)
        {
            EffectConfig effectConfig1 = null;
            effectConfig.TryGetValue(id, out effectConfig1);
            return effectConfig1;
        }

        /// <summary>
        /// Returns the first row whose effectType matches, in dictionary order; logs an error and
        /// returns null when none does.
        /// </summary>
        public static EffectConfig getEffectConfigByEffectType(int effectType)
        {
            foreach (var item in effectConfig)
            {
                if (item.Value.effectType == effectType)
                {
                    return item.Value;
                }
            }

            Log.Error("getEffectConfigByEffectType config is null");

            return null;
        }

        /// <summary>
        /// Collects every terrain row with the given view; returns an empty list, not null, when
        /// none match.
        /// </summary>
        public static List<TerrainConfig> getTerrainConfig(int view)
        {
            List<TerrainConfig> tmp = new List<TerrainConfig>();
            foreach (var item in terrainConfig)
            {
                if (item.Value.view == view)
                {
                    tmp.Add(item.Value);
                }
            }

            return tmp;
        }

        /// <summary>
        /// A row qualifies only when all five of its fields equal the arguments exactly; returns an
        /// empty list when nothing matches.
        /// </summary>
        public static List<TerrianBlockConfig> getTerrainBlockConfig(int length, int difficult, int speed, int type, int view)
        {
            List<TerrianBlockConfig> tmp = new List<TerrianBlockConfig>();
            foreach (var item in terrianBlockConfig)
            {
                TerrianBlockConfig dict = item.Value;
                if (dict.length == length && dict.type == type && dict.difficulty == difficult && dict.speed == speed && dict.view == view)
                {
                    tmp.Add(dict);
                }
            }

            return tmp;
        }

        /// <summary>
        /// Matches on the vipLevel field rather than the key and returns the first match or null,
        /// without logging.
        /// </summary>
        public static EnergyConfig GetEnergyConfig(int vipLevel)
        {
            EnergyConfig config = null;
            foreach (var item in energyConfig)
            {
                if (item.Value.vipLevel == vipLevel)
                {
                    config = item.Value;
                    break;
                }
            }
            return config;
        }

        /// <summary>
        /// Scans the rows and compares each row's id field to roomId instead of using TryGetValue;
        /// returns the first match or null.
        /// </summary>
        public static RoomConfig GetRoomConfig(int roomId)
        {
            RoomConfig config = null;
            foreach (var item in roomConfig)
            {
                if (item.Value.id == roomId)
                {
                    config = item.Value;
                    break;
                }
            }
            return config;
        }

        public static List<RoomConfig> GetRoomConfigList()
        {
            List<RoomConfig> list = new List<RoomConfig>();
            list.AddRange(roomConfig.Values);
            return list;
        }

        public static CurrencyShopCoinConfig GetCoinShopConfig(int id)
        {
            CurrencyShopCoinConfig cofig = null;
            coinShopConfig.TryGetValue(id, out cofig);
            return cofig;
        }

        /// <summary>
        /// Among consecutive ids starting at fromid, finds the row with the lowest coin that is
        /// still at least needCount. The loop visits ids fromid up to fromid + Count - 1, so those
        /// ids must all be present: a missing id leaves temp null before temp.coin is read.
        /// Example: fromid 1, rows 1 to 3 with coin 100, 500, 300, needCount 250. Row 1 fails, row
        /// 2 becomes the pick, and row 3 replaces it because 300 &lt; 500, so row 3 is returned.
        /// Returns null when no row reaches needCount.
        /// </summary>
        public static CurrencyShopCoinConfig GetCoinShopConfig(int fromid, int needCount)
        {
            CurrencyShopCoinConfig temp = null;
            CurrencyShopCoinConfig cofig = null;
            for (int i = fromid; i < fromid + coinShopConfig.Count; i++)
            {
                coinShopConfig.TryGetValue(i, out temp);
                if (temp.coin >= needCount)
                {
                    if (cofig == null)
                    {
                        cofig = temp;
                    }

                    // The strict comparison keeps the earlier id when two rows have equal coin.
                    // For the first candidate, this test compares the row with itself and changes
                    // nothing.
                    if (cofig.coin > temp.coin)
                    {
                        cofig = temp;
                    }
                }
            }

            return cofig;
        }

        public static List<CurrencyShopCoinConfig> GetCoinShopConfigList()
        {
            List<CurrencyShopCoinConfig> list = new List<CurrencyShopCoinConfig>();
            list.AddRange(coinShopConfig.Values);
            return list;
        }

        public static List<CurrencyShopConfig> getDiamondShopConfigList()
        {
            List<CurrencyShopConfig> list = new List<CurrencyShopConfig>();
            list.AddRange(diamondShopConfig.Values);
            return list;
        }

        public static CurrencyShopConfig GetDiamondShopConfig(int id)
        {
            CurrencyShopConfig cofig = null;
            diamondShopConfig.TryGetValue(id, out cofig);
            return cofig;
        }

        /// <summary>
        /// Same search over the diamond shop table using its coin field. It returns the lowest-coin
        /// row at or above needCount among ids fromid to fromid + Count - 1, needs every one of
        /// those ids to exist, and returns null when none qualify.
        /// </summary>
        public static CurrencyShopConfig GetDiamondShopConfig(int fromid, int needCount)
        {
            CurrencyShopConfig temp = null;
            CurrencyShopConfig cofig = null;
            for (int i = fromid; i < fromid + diamondShopConfig.Count; i++)
            {
                diamondShopConfig.TryGetValue(i, out temp);
                if (temp.coin >= needCount)
                {
                    if (cofig == null)
                    {
                        cofig = temp;
                    }

                    if (cofig.coin > temp.coin)
                    {
                        cofig = temp;
                    }
                }
            }

            return cofig;
        }

        /// <summary>
        /// Declared without an initializer; TryGetValue assigns the type's default to config when
        /// the id is missing, so that default is what gets returned.
        /// </summary>
        public static TaskConfig GetTaskConfig(int id)
        {

            TaskConfig config;
            taskConfig.TryGetValue(id, out config);
            return config;
        }

        /// <summary>
        /// Returns the task rows themselves, copied into a new list.
        /// </summary>
        public static List<TaskConfig> GetTaskConfigIdList()
        {
            List<TaskConfig> list = new List<TaskConfig>();
            list.AddRange(taskConfig.Values);
            return list;
        }

        /// <summary>
        /// Collects every shop row whose shopType equals the argument; returns an empty list if
        /// none do.
        /// </summary>
        public static List<ShopConfig> GetShopConfig(int shopType)
        {
            List<ShopConfig> list = new List<ShopConfig>();
            foreach (var item in shopConfig)
            {
                if (item.Value.shopType == shopType)
                {
                    list.Add(item.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// val is the Value-column key that the error table was loaded with.
        /// </summary>
        public static ErrorCodeConfig GetErrorCodeConfig(int val)
        {
            ErrorCodeConfig config = null;
            errorConfig.TryGetValue(val, out config);
            return config;
        }

        /// <summary>
        /// Returns the live table, not a copy. Changes made by the caller alter what every other
        /// getter sees, and a later LoadAllConfig clears and refills the same dictionary the caller
        /// holds.
        /// </summary>
        public static Dictionary<int, HPShopConfig> GetHpShopConfigDic()
        {
            return hpShopConfig;
        }

        public static HPShopConfig GetHpShopConfig(int id)
        {
            HPShopConfig config = null;
            hpShopConfig.TryGetValue(id, out config);
            return config;
        }

        /// <summary>
        /// Also hands out the live table rather than a copy; the overload below does a single-row
        /// lookup.
        /// </summary>
        public static Dictionary<int, CharacterConfig> GetCharacterConfig()
        {
            return characterConfig;
        }

        public static CharacterConfig GetCharacterConfig(int id)
        {
            CharacterConfig config = null;
            characterConfig.TryGetValue(id, out config);
            return config;
        }

        /// <summary>
        /// Copies the keys into a list and picks one with UnityEngine.Random.Range(int, int), whose
        /// upper bound is exclusive, giving an index from 0 to Count - 1. Example: with 4
        /// characters, Range(0, 4) returns 0, 1, 2 or 3. On an empty table Range(0, 0) returns 0
        /// and the list indexer throws ArgumentOutOfRangeException, so characterConfig must be
        /// loaded first.
        /// </summary>
        public static int GetRandomCharacter()
        {
            List<int> list = new List<int>();
            list.AddRange(characterConfig.Keys);
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// The argument is used directly as the table key.
        /// </summary>
        public static CharacterLevelConfig GetCharaterLevelConfig(int level)
        {
            CharacterLevelConfig config = null;
            characterLevelConfig.TryGetValue(level, out config);
            return config;
        }

        public static BlockBaseConfig GetBlockBaseConfig(int id)
        {
            BlockBaseConfig config = null;
            blockBaseConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<BlockBaseConfig> GetBlockBaseConfigList()
        {
            List<BlockBaseConfig> dict = new List<BlockBaseConfig>();
            dict.AddRange(blockBaseConfig.Values);
            return dict;
        }

        /// <summary>
        /// Direct lookup by key; returns null for an unknown id.
        /// </summary>
        public static TrackBlockConfig GetTrackBlockConfig(int id)
        {
            TrackBlockConfig config = null;
            trackBlockConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<TrackBlockConfig> GetTrackBlockConfigList()
        {
            List<TrackBlockConfig> list = new List<TrackBlockConfig>();
            list.AddRange(trackBlockConfig.Values);
            return list;
        }

        public static TrackBlockSegmentConfig GetTrackBlockSegmentConfig(int id)
        {
            TrackBlockSegmentConfig config = null;
            trackBlockSegmentConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<TrackBlockSegmentConfig> GetTrackBlockSegmentConfigList()
        {
            List<TrackBlockSegmentConfig> list = new List<TrackBlockSegmentConfig>();
            list.AddRange(trackBlockSegmentConfig.Values);
            return list;
        }

        public static LevelConfig GetLevelConfig(int id)
        {
            LevelConfig config = null;
            levelConfig.TryGetValue(id, out config);
            return config;
        }

        /// <summary>
        /// Returns level ids, not rows; GetLevelConfig fetches the row for each id.
        /// </summary>
        public static List<int> GetLevelConfigList()
        {
            List<int> id = new List<int>();
            id.AddRange(levelConfig.Keys);
            return id;
        }

        public static MenuConfig GetMenuConfig(int id)
        {
            MenuConfig config = null;
            menuConfig.TryGetValue(id, out config);
            return config;
        }

        /// <summary>
        /// Likewise returns menu ids only, copied into a new list.
        /// </summary>
        public static List<int> GetMenuConfigList()
        {
            List<int> id = new List<int>();
            id.AddRange(menuConfig.Keys);
            return id;
        }

        public static MountConfig GetMountConfig(int id)
        {
            MountConfig config = null;
            mountConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<MountConfig> GetMountConfigList()
        {
            List<MountConfig> list = new List<MountConfig>();
            list.AddRange(mountConfig.Values);
            return list;
        }

        public static List<TipsConfig> GetTipsConfigList()
        {
            List<TipsConfig> list = new List<TipsConfig>();
            list.AddRange(tipsConfig.Values);
            return list;
        }

        public static TipsConfig GetTipsConfig(int id)
        {
            TipsConfig config = null;
            tipsConfig.TryGetValue(id, out config);
            return config;
        }

        public static ZoneConfig GetZoneConfig(int id)
        {
            ZoneConfig config = null;
            zoneConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<ZoneConfig> GetZoneConfigList()
        {
            List<ZoneConfig> list = new List<ZoneConfig>();
            list.AddRange(zoneConfig.Values);
            return list;
        }

        public static ProvinceConfig GetProvinceConfig(int id)
        {
            ProvinceConfig config = null;
            provinceConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<ProvinceConfig> GetProvinceConfigList()
        {
            List<ProvinceConfig> list = new List<ProvinceConfig>();
            list.AddRange(provinceConfig.Values);
            return list;
        }

        /// <summary>
        /// Direct lookup into the TrackBlockSegmentDifficulty table; the camp_difficulty rows in
        /// nsTBDicconfig are not searched.
        /// </summary>
        public static TrackBlockSegmentDifficultyConfig GetTrackBlockSegmentDifficultyConfig(int id)
        {
            TrackBlockSegmentDifficultyConfig config = null;
            trackBlockSegmentDiffcultyConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<TrackBlockSegmentDifficultyConfig> GetTrackBlockSegmentDifficultyConfigList()
        {
            List<TrackBlockSegmentDifficultyConfig> list = new List<TrackBlockSegmentDifficultyConfig>();
            list.AddRange(trackBlockSegmentDiffcultyConfig.Values);
            return list;
        }

        public static ItemBlockConfig GetItemBlockConfig(int id)
        {
            ItemBlockConfig config = null;
            itemBlockConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<ItemBlockConfig> GetItemBlockConfigList()
        {
            List<ItemBlockConfig> list = new List<ItemBlockConfig>();
            list.AddRange(itemBlockConfig.Values);
            return list;
        }

        public static AttackPropConfig GetAttackPropConfig(int id)
        {
            AttackPropConfig config = null;
            attackPropConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<AttackPropConfig> GetAttackPropConfigList()
        {
            List<AttackPropConfig> list = new List<AttackPropConfig>();
            list.AddRange(attackPropConfig.Values);
            return list;
        }

        public static BossAttackTypeConfig GetBossAttackTypeConfig(int id)
        {
            BossAttackTypeConfig config = null;
            bossAttackTypeConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<BossAttackTypeConfig> GetBossAttackTypeConfigList()
        {
            List<BossAttackTypeConfig> list = new List<BossAttackTypeConfig>();
            list.AddRange(bossAttackTypeConfig.Values);
            return list;
        }

        public static BossConfig GetBossConfig(int id)
        {
            BossConfig config = null;
            bossConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<BossConfig> GetBossConfigList()
        {
            List<BossConfig> list = new List<BossConfig>();
            list.AddRange(bossConfig.Values);
            return list;
        }

        public static SkyConfig GetSkyConfig(int id)
        {
            SkyConfig config = null;
            skyConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<SkyConfig> GetSkyConfigList()
        {
            List<SkyConfig> list = new List<SkyConfig>();
            list.AddRange(skyConfig.Values);
            return list;
        }

        public static SkyForegroundConfig GetSkyForegroundConfig(int id)
        {
            SkyForegroundConfig config = null;
            skyForegroundConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<SkyForegroundConfig> GetSkyForegroundConfigList()
        {
            List<SkyForegroundConfig> list = new List<SkyForegroundConfig>();
            list.AddRange(skyForegroundConfig.Values);
            return list;
        }

        public static ParticleEffectsConfig GetParticleEffectsConfig(int id)
        {
            ParticleEffectsConfig config = null;
            particleEffectConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<ParticleEffectsConfig> GetParticleEffectsConfigList()
        {
            List<ParticleEffectsConfig> list = new List<ParticleEffectsConfig>();
            list.AddRange(particleEffectConfig.Values);
            return list;
        }

        public static List<PlayerGiftIDConfig> getPlayerGiftIdConfig()
        {
            List<PlayerGiftIDConfig> list = new List<PlayerGiftIDConfig>();
            list.AddRange(playerGiftConfig.Values);
            return list;
        }

        public static List<PlayerIDConfig> getPlayerIDConfig()
        {
            List<PlayerIDConfig> list = new List<PlayerIDConfig>();
            list.AddRange(playerIDConfig.Values);
            return list;
        }

        public static List<PetConfig> getPetConfigList()
        {
            // Builds the list through the List constructor from the values, which has the same
            // effect as the AddRange form used elsewhere.
            List<PetConfig> list = new List<PetConfig>(petConfig.Values);
            return list;
        }

        public static PetConfig getPetConfig(int id)
        {
            PetConfig config = null;
            petConfig.TryGetValue(id, out config);
            return config;
        }

        public static List<PetLevelConfig> getPetLevelConfigList()
        {
            List<PetLevelConfig> list = new List<PetLevelConfig>(petLevelConfig.Values);
            return list;
        }

        public static PetLevelConfig getPetLevelConfig(int id)
        {
            PetLevelConfig config = null;
            petLevelConfig.TryGetValue(id, out config);
            return config;
        }

        /// <summary>
        /// Single-row lookup into the sign-in reward table; returns null when the id is absent.
        /// </summary>
        public static SigninRewardConfig getSigninRewardConfig(int id)
        {
            SigninRewardConfig config = null;
            signinRewardConfig.TryGetValue(id, out config);
            return config;
        }

    }
    #endregion
}
