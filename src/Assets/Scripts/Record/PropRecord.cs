/*
 * Keeps the player's counts, levels, flags and strings in memory as named sections. They are
 * loaded lazily from one PlayerPrefs JSON entry on first access, and the whole record is rewritten
 * with an MD5 signature beside it after each change. Getters fall back to code defaults when a key
 * is absent, and setters compare against those same defaults, so writing a default value stores
 * nothing. Values set through setPropCount are also pushed to the player entity through
 * EntityManager, and item IDs of coin or diamond type are redirected to those two balances.
 * Response_GetRecordData swaps in a whole record from a server reply, and Clear drops both the
 * stored entry and the in-memory copy.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using LitJson;
using Assets.Scripts.Config;
using Assets.Scripts.PlayerComponent._Util;

namespace Assets.Scripts.Record
{
    /// <summary>
    /// 本地存档:货币与道具数量、昵称等字符串、角色与宠物等级、宠物每日使用次数、关卡星级、
    /// 首次标记。整份存档以JSON保存在PlayerPrefs里(附一个校验值),这份JSON也用于云备份。
    /// 没写过的值取默认值且不落盘,所以新玩家在第一次改动前没有本地存档。
    /// </summary>
    public static class PropRecord
    {
        /// <summary>
        /// Member names, through ToString, are the keys in the prop section and the property names
        /// sent to EntityManager, so renaming one orphans saved values.
        /// </summary>
        public enum PropType
        {
            Coin,
            Diamond,
            Energy,
            Avatar,
            Pet,
            Chest,
        }

        /// <summary>
        /// Also salts the signature: Sign hashes this key in front of the JSON.
        /// </summary>
        const string RECORD_KEY = "PropRecord";
        const string VERIFY_KEY = "PropRecordVerify";

        //存档分区
        const string PROP = "prop";         //货币、当前角色/宠物等,按名字
        const string ITEM = "item";         //道具数量,按道具ID
        const string ROLE = "role";         //角色等级,按角色ID
        const string PET = "pet";           //宠物等级,按宠物ID
        const string PET_USE = "petUse";    //宠物当天使用次数,按宠物ID
        const string STAR = "star";         //关卡星级,按关卡ID
        const string FLAG = "flag";         //首次标记,1为是
        /// <summary>
        /// Order and membership drive Load, ToJson, FromJson and isHasRecord; a new integer section
        /// must be listed here to be created, saved or read back.
        /// </summary>
        static readonly string[] INT_SECTIONS = { PROP, ITEM, ROLE, PET, PET_USE, STAR, FLAG };
        const string STRING = "string";     //昵称、体力恢复时间等字符串
        const string CHECK_DAY = "day";     //上次按天清零的日期(yyyymmdd)

        //新存档的默认值
        public const int DEFAULT_AVATAR = 1002;     //初始角色,已拥有,1级
        /// <summary>
        /// Returned by getPropCount for Energy while no value is stored.
        /// </summary>
        public const int DEFAULT_ENERGY = 10;       //体力上限

        /// <summary>
        /// Null means not loaded yet; Load builds all three fields together and Clear resets them.
        /// </summary>
        static Dictionary<string, Dictionary<string, int>> ints = null;
        static Dictionary<string, string> strings = null;
        static int checkDay = 0;

        #region 货币与字符串
        public static int getPropCount(string key)
        {
            int value;
            // A stored value always wins over the defaults below, even a stored zero.
            if (Section(PROP).TryGetValue(key, out value))
            {
                return value;
            }
            if (key == PropType.Energy.ToString())
            {
                return DEFAULT_ENERGY;
            }
            if (key == PropType.Avatar.ToString())
            {
                return DEFAULT_AVATAR;
            }
            return 0;
        }

        /// <summary>
        /// 主角身上同名的属性(金币、钻石、体力、角色、宠物)跟着改,顶栏等由属性变化刷新
        /// </summary>
        public static void setPropCount(string key, int value)
        {
            // The old value comes from getPropCount, so defaults count: setting Energy to 10 on a
            // fresh record writes nothing.
            SetInt(PROP, key, value, getPropCount(key));
            // Runs even when nothing was saved, so the entity is told of the value anyway.
            EntityManager.Instance.SetPlayerProperty(key, value);
        }

        /// <summary>
        /// 返回改动后的数量
        /// </summary>
        public static int addPropCount(string key, int delta)
        {
            // No clamping here: a balance of 5 with delta -8 becomes -3; COST checks the balance
            // before calling this.
            int value = getPropCount(key) + delta;
            setPropCount(key, value);
            return value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            // strings is read directly, so it must be loaded first.
            Load();
            string value;
            return strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Load();
            string old;
            // An existing key is skipped only when unchanged; a missing key is skipped when the
            // value is null or empty, so blank strings are never added.
            if (strings.TryGetValue(key, out old) ? old == value : string.IsNullOrEmpty(value))
            {
                return;
            }
            strings[key] = value;
            Save();
        }
        #endregion

        #region 道具
        /// <summary>
        /// 金币、钻石类的物品记在对应货币上,其它道具按ID计数
        /// </summary>
        public static int GetItemCount(int id)
        {
            // Currency items share the balance, so the item count and the coin or diamond count
            // are one number.
            string currency = CurrencyOfItem(id);
            if (currency != null)
            {
                return getPropCount(currency);
            }
            return GetInt(ITEM, id);
        }

        /// <summary>
        /// 返回改动后的数量;道具数量不小于0
        /// </summary>
        public static int AddItemCount(int id, int delta)
        {
            string currency = CurrencyOfItem(id);
            if (currency != null)
            {
                return addPropCount(currency, delta);
            }
            int old = GetInt(ITEM, id);
            // Plain items floor at zero: 2 with delta -5 stores 0. Currency items go through
            // addPropCount and are not floored.
            int value = Mathf.Max(0, old + delta);
            SetInt(ITEM, id.ToString(), value, old);
            return value;
        }

        static string CurrencyOfItem(int id)
        {
            // An ID without config is counted as a plain item.
            ItemConfig config = ConfigManager.GetItemConfig(id);
            if (config != null)
            {
                if (config.type == (int)ItemDefine.ItemType.Coins)
                {
                    return PropType.Coin.ToString();
                }
                if (config.type == (int)ItemDefine.ItemType.Diamond)
                {
                    return PropType.Diamond.ToString();
                }
            }
            return null;
        }
        #endregion

        #region 角色、宠物、关卡
        /// <summary>
        /// 0表示没有这个角色
        /// </summary>
        public static int getRoleLevel(int roleId)
        {
            int value;
            if (Section(ROLE).TryGetValue(roleId.ToString(), out value))
            {
                return value;
            }
            // The starting avatar reads as owned at level 1 with nothing stored.
            return roleId == DEFAULT_AVATAR ? 1 : 0;
        }

        public static int addRoleLevel(int roleId, int delta)
        {
            // Uses getRoleLevel as the old value, so adding 1 to the unstored starting avatar
            // stores 2.
            return AddInt(ROLE, roleId, getRoleLevel(roleId), delta);
        }

        /// <summary>
        /// 0表示没有这只宠物
        /// </summary>
        public static int getPetLevel(int petId)
        {
            return GetInt(PET, petId);
        }

        public static int addPetLevel(int petId, int delta)
        {
            // Pet levels have no default and no floor; delta is added as is.
            return AddInt(PET, petId, GetInt(PET, petId), delta);
        }

        /// <summary>
        /// 宠物当天已用的次数,CheckDay换天时清零
        /// </summary>
        public static int getPetUseCount(int petId)
        {
            return GetInt(PET_USE, petId);
        }

        public static void addPetUseCount(int petId, int delta)
        {
            AddInt(PET_USE, petId, GetInt(PET_USE, petId), delta);
        }

        public static int getLevelStar(int levelId)
        {
            return GetInt(STAR, levelId);
        }

        public static void setLevelStar(int levelId, int star)
        {
            SetInt(STAR, levelId.ToString(), star, GetInt(STAR, levelId));
        }

        /// <summary>
        /// 换了一天就清零宠物的使用次数
        /// </summary>
        public static void CheckDay()
        {
            Load();
            DateTime now = DateTime.Now;
            // Local date packed as year*10000 + month*100 + day, so month and day take two digits
            // each and every calendar day gives its own number.
            int today = now.Year * 10000 + now.Month * 100 + now.Day;
            if (checkDay == today)
            {
                return;
            }
            checkDay = today;
            // Clears the counts of all pets at once.
            Section(PET_USE).Clear();
            // Saves even if the section was already empty, so the first call on a fresh record
            // writes an entry; isHasRecord still reports none because it checks section contents.
            Save();
        }
        #endregion

        #region 首次标记
        //第一次进行PvP(N选1)模式的新手流程
        public static bool GetFightFirst()
        {
            // Absent means true: a player who never stored this flag is still on the first run.
            return GetFlag("FightFirst", true);
        }

        public static void SetFightFirst(bool first)
        {
            // Passing the same default keeps SetInt's comparison right: SetFightFirst(true) on a
            // fresh record stores nothing, while false stores 0.
            SetFlag("FightFirst", first, true);
        }

        //第一次进行无尽模式的新手流程
        public static bool GetEndlessFirst()
        {
            return GetFlag("EndlessFirst", true);
        }

        public static void SetEndlessFirst(bool first)
        {
            SetFlag("EndlessFirst", first, true);
        }

        /// <summary>
        /// 记下进入过key,返回这是不是第一次进入
        /// </summary>
        public static bool SetFirstEnter(string key)
        {
            // The prefix keeps these keys apart from other flag names in the same section.
            string flag = "Enter" + key;
            if (GetFlag(flag, false))
            {
                return false;
            }
            // With default false, storing true is a change, so this first call always saves 1.
            SetFlag(flag, true, false);
            return true;
        }

        static bool GetFlag(string key, bool defaultValue)
        {
            int value;
            if (Section(FLAG).TryGetValue(key, out value))
            {
                return value != 0;
            }
            return defaultValue;
        }

        static void SetFlag(string key, bool value, bool defaultValue)
        {
            SetInt(FLAG, key, value ? 1 : 0, GetFlag(key, defaultValue) ? 1 : 0);
        }
        #endregion

        #region 花费
        //货币类型对应的存档名:0钻石,1金币;人民币不能从存档里扣
        static string CurrencyKey(int costType)
        {
            if (costType == (int)CostType.DIAMONDS)
            {
                return PropType.Diamond.ToString();
            }
            if (costType == (int)CostType.Gold)
            {
                return PropType.Coin.ToString();
            }
            // Any other cost type gets null, which CanCost turns into false.
            return null;
        }

        public static bool CanCost(int costType, int amount)
        {
            string key = CurrencyKey(costType);
            if (key == null)
            {
                return false;
            }
            // Zero or negative amounts pass without reading the balance; a negative amount is a
            // grant.
            return amount <= 0 || getPropCount(key) >= amount;
        }

        /// <summary>
        /// 够就扣掉amount并返回true;amount为负数时是奖励,直接加上。
        /// 不够时返回false,什么也不扣;isShowNotify为true时弹出补足差额的充值提示
        /// </summary>
        public static bool COST(int costType, int amount, bool isShowNotify = false)
        {
            if (!CanCost(costType, amount))
            {
                if (isShowNotify)
                {
                    if (costType == (int)CostType.DIAMONDS)
                    {
                        // Passes the shortfall: costing 100 with 30 diamonds asks for 70.
                        DiamondShopGrid.OnBuy540Diamond(amount - getPropCount(PropType.Diamond.ToString()));
                    }
                    else if (costType == (int)CostType.Gold)
                    {
                        CoinShopGrid.showCoin11000Notify(amount - getPropCount(PropType.Coin.ToString()));
                    }
                }
                return false;
            }
            // Subtracts amount, so an amount of -50 adds 50.
            addPropCount(CurrencyKey(costType), -amount);
            return true;
        }

        public static bool COST(CostType costType, int amount)
        {
            // This overload never shows the top-up prompt.
            return COST((int)costType, amount);
        }
        #endregion

        #region 存档与云备份
        /// <summary>
        /// 本地是否已有玩家的存档;只有首次标记的不算,新手机第一次进主菜单就会写下标记
        /// </summary>
        public static bool isHasRecord()
        {
            Load();
            foreach (string section in INT_SECTIONS)
            {
                // Flag entries alone don't count; any entry in the other sections or any string
                // does, and checkDay is ignored.
                if (section != FLAG && ints[section].Count > 0)
                {
                    return true;
                }
            }
            return strings.Count > 0;
        }

        /// <summary>
        /// 整份存档的JSON,上传云备份用
        /// </summary>
        public static string getRecordJsonData()
        {
            Load();
            // The same serialisation Save writes, without the signature.
            return ToJson();
        }

        /// <summary>
        /// 云备份下载的回应:上传过的存档JSON放在"data"字段里(也接受存档JSON本身),空串表示没有备份。
        /// 收到后替换本地存档,并刷新主角的货币、体力、角色、宠物和昵称属性
        /// </summary>
        public static void Response_GetRecordData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            // Nothing here catches a parse error; it propagates and the local record stays as it
            // was.
            JsonData json = JsonMapper.ToObject(data);
            if (!json.IsObject)
            {
                return;
            }
            //{"status":"1","data":"<存档JSON>"};status不是"1"表示没有备份
            if (json.Keys.Contains("status") && (json["status"].ToString() != "1" || !json.Keys.Contains("data")))
            {
                // A reply carrying status returns here unless status is "1" and data is present; a
                // reply without status is taken as the record itself or as holding data.
                return;
            }
            if (json.Keys.Contains("data"))
            {
                // data may be the record as a JSON string, which is parsed again, or as an
                // embedded object.
                json = json["data"].IsString ? JsonMapper.ToObject((string)json["data"]) : json["data"];
                if (!json.IsObject)
                {
                    return;
                }
            }
            // FromJson writes into ints, so the dictionaries must exist first.
            Load();
            // Every section is replaced: one missing from the reply becomes empty, and a missing
            // day becomes 0, so the next CheckDay clears pet use counts.
            FromJson(json);
            Save();

            // Refreshes the entity directly, since FromJson bypasses setPropCount; absent keys
            // push their defaults.
            EntityManager.Instance.SetPlayerProperty(PropType.Coin.ToString(), getPropCount(PropType.Coin.ToString()));
            EntityManager.Instance.SetPlayerProperty(PropType.Diamond.ToString(), getPropCount(PropType.Diamond.ToString()));
            EntityManager.Instance.SetPlayerProperty(PropType.Energy.ToString(), getPropCount(PropType.Energy.ToString()));
            EntityManager.Instance.SetPlayerProperty(PropType.Avatar.ToString(), getPropCount(PropType.Avatar.ToString()));
            EntityManager.Instance.SetPlayerProperty(PropType.Pet.ToString(), getPropCount(PropType.Pet.ToString()));
            EntityManager.Instance.SetPlayerProperty("NickName", GetString("NickName", string.Empty));
        }

        /// <summary>
        /// 本地存档与它的校验值是否一致;没有存档也算一致
        /// </summary>
        public static bool Verify()
        {
            string json = PlayerPrefs.GetString(RECORD_KEY, string.Empty);
            if (string.IsNullOrEmpty(json))
            {
                return true;
            }
            // A record whose entry was edited without recomputing the signature fails here; Verify
            // itself changes nothing.
            return PlayerPrefs.GetString(VERIFY_KEY, string.Empty) == Sign(json);
        }

        /// <summary>
        /// 丢掉本地存档,回到新存档
        /// </summary>
        public static void Clear()
        {
            // Empty strings rather than removed keys; Load and Verify both treat empty as no
            // record.
            PlayerPrefs.SetString(RECORD_KEY, string.Empty);
            PlayerPrefs.SetString(VERIFY_KEY, string.Empty);
            PlayerPrefs.Save();
            // Forces the next access to run Load, which then starts from defaults.
            ints = null;
            strings = null;
            checkDay = 0;
        }

        static void Load()
        {
            // Loaded once per session; later edits to the PlayerPrefs entry outside this class are
            // not seen until Clear.
            if (ints != null)
            {
                return;
            }
            ints = new Dictionary<string, Dictionary<string, int>>();
            foreach (string section in INT_SECTIONS)
            {
                ints[section] = new Dictionary<string, int>();
            }
            strings = new Dictionary<string, string>();
            checkDay = 0;

            string json = PlayerPrefs.GetString(RECORD_KEY, string.Empty);
            if (!string.IsNullOrEmpty(json))
            {
                // Only a non-empty entry is parsed; otherwise all sections stay empty and defaults
                // apply.
                FromJson(JsonMapper.ToObject(json));
            }
        }

        static void Save()
        {
            string json = ToJson();
            PlayerPrefs.SetString(RECORD_KEY, json);
            // The signature is always rewritten together with the JSON so that Verify matches.
            PlayerPrefs.SetString(VERIFY_KEY, Sign(json));
            PlayerPrefs.Save();
        }

        static string Sign(string json)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Hashes the UTF-8 bytes of RECORD_KEY followed by the JSON.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(RECORD_KEY + json));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // Two lowercase hex digits per byte, 32 characters for the 16-byte digest.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        static string ToJson()
        {
            JsonData root = new JsonData();
            root.SetJsonType(JsonType.Object);
            // Every section is written, even an empty one, so a saved record always has all keys.
            foreach (string section in INT_SECTIONS)
            {
                JsonData sec = new JsonData();
                sec.SetJsonType(JsonType.Object);
                foreach (KeyValuePair<string, int> pair in ints[section])
                {
                    sec[pair.Key] = pair.Value;
                }
                root[section] = sec;
            }
            JsonData str = new JsonData();
            str.SetJsonType(JsonType.Object);
            foreach (KeyValuePair<string, string> pair in strings)
            {
                str[pair.Key] = pair.Value;
            }
            root[STRING] = str;
            root[CHECK_DAY] = checkDay;
            return root.ToJson();
        }

        static void FromJson(JsonData root)
        {
            foreach (string section in INT_SECTIONS)
            {
                Dictionary<string, int> dic = new Dictionary<string, int>();
                if (root.Keys.Contains(section) && root[section].IsObject)
                {
                    JsonData sec = root[section];
                    foreach (string key in sec.Keys)
                    {
                        // Each value is read as text and parsed; a value that is not an integer
                        // throws.
                        dic[key] = int.Parse(sec[key].ToString());
                    }
                }
                ints[section] = dic;
            }
            strings = new Dictionary<string, string>();
            if (root.Keys.Contains(STRING) && root[STRING].IsObject)
            {
                JsonData str = root[STRING];
                foreach (string key in str.Keys)
                {
                    // Null JSON values become empty strings.
                    strings[key] = str[key] == null ? string.Empty : str[key].ToString();
                }
            }
            checkDay = root.Keys.Contains(CHECK_DAY) ? int.Parse(root[CHECK_DAY].ToString()) : 0;
        }

        static Dictionary<string, int> Section(string section)
        {
            // Every section access loads first, so callers need no Load of their own.
            Load();
            return ints[section];
        }

        static int GetInt(string section, int id)
        {
            int value;
            // Absent IDs read as 0, the no-level and no-count value.
            return Section(section).TryGetValue(id.ToString(), out value) ? value : 0;
        }

        //只有值变了才写入并落盘
        static int AddInt(string section, int id, int old, int delta)
        {
            // Returns the sum even when delta is 0 and nothing is saved.
            SetInt(section, id.ToString(), old + delta, old);
            return old + delta;
        }

        static void SetInt(string section, string key, int value, int oldValue)
        {
            // Comparing against the caller's old value, which may be a default, skips writes that
            // would not change what the getters return.
            if (value == oldValue)
            {
                return;
            }
            Section(section)[key] = value;
            // Each change rewrites and signs the whole record.
            Save();
        }
        #endregion
    }
}
