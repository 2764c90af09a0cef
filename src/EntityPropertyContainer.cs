/*
 * Keeps a string-keyed set of UtilProperty values on a Unity object, lets callers subscribe to
 * single properties or to groups of them, and batches group notifications to once per frame.
 * Properties are created only through SetAddProperty; the other setters change existing ones.
 * _AddDirtyProperty records which IDs changed, and each Update calls _UpdateProperties, which
 * fires each observe group that watches any changed ID and then clears the record.
 * EntityPropertyID supplies the key strings and builds a key list in which some keys carry a
 * config ID suffix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;

/// <summary>
/// Entity的属性管理
/// </summary>
public class EntityPropertyContainer : MonoBehaviour, IUtilPropertyContainer
{
    ///所有的属性
    Dictionary<string, UtilProperty> m_Properties = new Dictionary<string, UtilProperty>();

    ///属性观察器
    List<UtilObserveGroup> m_ObserveGroups = new List<UtilObserveGroup>();

    ///变化属性的缓存
    Dictionary<string, object> m_DirtyProperties = new Dictionary<string, object>();

    public EntityPropertyContainer()
    {
    }

    /// 设置一个属性值
    public void SetProperty(string PropertyID, System.Object value)
    {
        // An unknown ID is silently ignored here. A null ID makes the dictionary lookup throw
        // ArgumentNullException.
        UtilProperty property = GetProperty(PropertyID);
        if (null != property)
        {
            property.Value = value;
        }
    }

    /// 设置一个属性值, 如果属性不存在， 则加入
    public void SetAddProperty(string PropertyID, System.Object value)
    {
        // Null or empty IDs are logged and rejected before the lookup, because a null key would
        // make the dictionary throw.
        if (null == PropertyID || 0 == PropertyID.Length)
        {
            Log.Error("SetAddProperty PropertyID is null ");
            return;
        }
        
        UtilProperty property = GetProperty(PropertyID);
        if (null != property)
        {
            property.Value = value;
        }
        else
        {
           // Reached only when the ID is absent, so Add cannot fail on a duplicate key.
           m_Properties.Add(PropertyID, new UtilProperty(this, PropertyID,value));
        }
    }

    /// <summary>
    /// 删除一个属性
    /// </summary>
    /// <param name="PropertyID"></param>
    /// <returns></returns>
    public UtilProperty RemoveProperty(string PropertyID)
    {
        UtilProperty findProperty = null;
        // The lookup comes before Remove so the removed instance can be returned; the result is
        // null when the ID was absent. The ID stays in any observe group and in the dirty set.
        m_Properties.TryGetValue(PropertyID, out findProperty);

        ///删除属性
        m_Properties.Remove(PropertyID);

        return findProperty;
    }

    /// <summary>
    /// 查找属性
    /// </summary>
    /// <param name="PropertyID"></param>
    /// <returns></returns>
    public UtilProperty GetProperty(string PropertyID)
    {
        UtilProperty findProperty = null;
        m_Properties.TryGetValue(PropertyID, out findProperty);

        return findProperty;
    }

    /// <summary>
    /// 得到属性值
    /// </summary>
    /// <param name="PropertyID"></param>
    /// <returns></returns>
    public object GetPropertyValue(string PropertyID)
    {
        UtilProperty findProperty = GetProperty(PropertyID);
        // Null means either no such property or a stored null; callers cannot tell these apart.
        return null == findProperty ? null : findProperty.Value;
    }

    /// <summary>
    /// 泛型函数得到值
    /// </summary>
    /// <param name="PropertyID"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
	public T GetValueT<T>(string PropertyID, T defaultValue)
    {
        object value = GetPropertyValue(PropertyID);
        // A missing property or a null value yields the default, e.g. GetValueT<int>("Coin", 0)
        // returns 0 when Coin was never added.
        if(value == null)
        {
            return defaultValue;
        }

        // This is an unboxing cast, so the stored type must match exactly: an int read as long
        // throws InvalidCastException.
        return (T)value;  
    }

    /// <summary>
    /// 设置属性值
    /// </summary>
    /// <param name="PropertyID"></param>
    public void SetValueT<T>(string PropertyID, T value)
    {
        // Goes through SetProperty, so a missing ID is ignored rather than added.
        SetProperty(PropertyID, value);
    }

    /// <summary>
    /// 连接属性
    /// </summary>
    /// <param name="PropertyID"></param>
    /// <param name="conn"></param>
    /// <returns></returns>
    public bool Connect(string PropertyID, UtilPropertyOnValueChanged conn)
    {
        // Returns false when the property does not exist yet, so it must be added before callbacks
        // can attach.
        UtilProperty findProperty = GetProperty(PropertyID);
        if (null != findProperty)
        {
            findProperty.Connect(conn);

            return true;
        }

        return false;
    }

    /// <summary>
    /// 断开连接
    /// </summary>
    /// <param name="PropertyID"></param>
    /// <param name="conn"></param>
    public void Disconnect(string PropertyID, UtilPropertyOnValueChanged conn)
    {
        UtilProperty findProperty = GetProperty(PropertyID);
        if (null != findProperty)
        {
            findProperty.Disconnect(conn);
        }
    }

    /// <summary>
    /// 断开属性的所有连接
    /// </summary>
    /// <param name="PropertyID"></param>
    public void DisconnectAll(string PropertyID)
    {
        UtilProperty findProperty = GetProperty(PropertyID);
        if (null != findProperty)
        {
            findProperty.DisconnectAll();
        }
    }

    /// <summary>
    /// 建立属性观察器
    /// </summary>
    /// <param name="properties"></param>
    /// <param name="observor"></param>
    /// <returns></returns>
    public UtilObserveGroup CreateObserveGroup(ICollection<string> properties, UtilObserveGroup.GroupChanged observor)
    {
        // Empty input or a null observer returns null and registers nothing.
        if (null == properties || 0 == properties.Count || null == observor)
        {
            return null;
        }

        UtilObserveGroup newObserveGroup = new UtilObserveGroup(properties, observor, this);
        m_ObserveGroups.Add(newObserveGroup);

        return newObserveGroup;
    }

    public void RemoveObserveGroup(UtilObserveGroup group)
    {
        m_ObserveGroups.Remove(group);
    }

    public void RemoveObserveGroup(UtilObserveGroup.GroupChanged observor)
    {
        // Only the first group whose Observor equals the given delegate is removed. The break is
        // required because changing the list inside foreach would throw on the next step.
        foreach (UtilObserveGroup group in m_ObserveGroups)
        {
            if (group.Observor == observor)
            {
                m_ObserveGroups.Remove(group);
                break;
            }
        }
    }

    public void RemoveAllObserveGroup()
    {
        // Drops groups only; callbacks attached through Connect stay on their properties.
        m_ObserveGroups.Clear();
    }

    /// <summary>
    /// 每帧更新属性
    /// </summary>
    protected void _UpdateProperties()
    {
        // Skips the walk over every group on frames with no changes.
        if (0 == m_DirtyProperties.Count)
        {
            return;
        }

        ///通知观察者
        foreach (UtilObserveGroup group in m_ObserveGroups)
        {
            List<string> observeProps = group.ObserveProperties;
            foreach (string prop in observeProps)
            {
                if (m_DirtyProperties.ContainsKey(prop))
                {
                    // The break fires a group at most once per frame: a group watching Coin and
                    // Diamond with both changed emits once.
                    group.Emit();
                    break;
                }
            }
        }

        // Cleared only after every group has been checked, so each changed ID is reported in a
        // single frame only.
        m_DirtyProperties.Clear();
    }

    /// <summary>
    /// 加入脏属性队列
    /// </summary>
    /// <param name="property"></param>
    public void _AddDirtyProperty(UtilProperty property)
    {
        // The dictionary acts as a set whose values are always null. The ContainsKey check lets
        // one property change several times in a frame without Add throwing.
        if (!m_DirtyProperties.ContainsKey(property.PropertyID))
        {
            m_DirtyProperties.Add(property.PropertyID , null);
        }
    }

    /// <summary>
    /// 遍历所有属性
    /// </summary>
    /// <param name="exec"></param>
    public void ForeachProperty(FroeachPropertyExec exec)
    {
        // Enumerates the live collection, so exec must not add or remove properties.
        foreach (UtilProperty item in m_Properties.Values)
        {
            exec(item);
        }
    }

    /// <summary>
    /// Unity calls this every frame, and it is what flushes pending group notifications.
    /// </summary>
    void Update()
    {
        _UpdateProperties();
    }

    /// <summary>
    /// Clears all three collections without calling DisconnectAll on the properties.
    /// </summary>
    void OnDestroy()
    {
        m_Properties.Clear();
        m_DirtyProperties.Clear();
        m_ObserveGroups.Clear();
    }
}

/// <summary>
/// Holds the string keys used as property IDs. RoleLevel, PetLevel, LevelStar and PropsCnt are also
/// prefixes that GetKeyList joins with config IDs.
/// </summary>
public static class EntityPropertyID
{
    ///用户id
    public const string UserID = "UserID";
    ///当前经验值
    public const string CurrentExp = "CurrentExp";
    ///等级
    public const string Level = "Level";
    ///对应的任务id
    public const string TaskID = "TaskID";
    ///最后登录时间
    public const string LastLoginTime = "LastLoginTime";
    ///名字
    public const string NickName = "NickName";
    ///最后一次精力恢复时间
    public const string LastEnergtRecoverTime = "LastEnergtRecoverTime";
    ///角色头像
    public const string Avatar = "Avatar";
    ///选择的宠物id
    public const string Pet = "Pet";
    ///货币
    public const string Coin = "Coin";
    ///钻石
    public const string Diamond = "Diamond";
    ///精力
    public const string Energy = "Energy";
    ///角色等级
    public const string RoleLevel = "RoleLevel";
    ///宠物等级
    public const string PetLevel = "PetLevel";
    ///关卡星级
    public const string LevelStar = "LevelStar";
    ///道具数量
    public const string PropsCnt = "PropsCnt";
    ///当前天
    public const string CurrentDay = "CurrentDay";
    ///是否首次进入游戏
    public const string FirstEnter = "FirstEnter";
    ///最后充值时间
    public const string PayTime = "PayTime";
    ///每日充值
    public const string DailyPay = "DailyPay";
    ///总充值
    public const string TotalPay = "TotalPay";
    ///宝箱
    public const string Chest = "Chest";
	
    /// <summary>
    /// 获取服务器属性key列表
    /// </summary>
    /// <returns></returns>
    public static List<string> GetKeyList()
    {
        List<string> keyList = new List<string>();

        keyList.Add(Avatar);
        keyList.Add(Pet);
        keyList.Add(Coin);
        keyList.Add(Diamond);
        keyList.Add(Energy);

        // Each suffixed key is prefix plus ID, e.g. character key 3 gives "RoleLevel3" and level
        // 12 gives "LevelStar12".
        Dictionary<int, CharacterConfig> characterConfig = ConfigManager.GetCharacterConfig();
        foreach (KeyValuePair<int, CharacterConfig> obj in characterConfig)
        {
            keyList.Add(RoleLevel + obj.Key);
        }

        List<PetConfig> petConfigs = ConfigManager.getPetConfigList();
        foreach (PetConfig obj in petConfigs)
        {
            keyList.Add(PetLevel + obj.id);
        }

        List<int> levelId = ConfigManager.GetLevelConfigList();
        foreach (int i in levelId)
        {
            keyList.Add(LevelStar + i);
        }

        List<int> itemConfigId = ConfigManager.GetItemConfigIdList();
        foreach (int i in itemConfigId)
        {
            keyList.Add(PropsCnt + i);
        }

        // CurrentDay comes last; UserID, Level, NickName and the other constants not added here
        // are left out of the list.
        keyList.Add(CurrentDay);

        return keyList;
    }
}
