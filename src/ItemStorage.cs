/*
 * Keeps item counts for one ItemGeneralType as a two-level map from item type code to a map of
 * config id to count. Instances come only from CreateItemStorage, which refuses None and Max.
 * AddItem applies positive or negative changes after checking that the item's config type belongs
 * to this storage. The GetNum overloads and AllNum read the totals back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Scripts.Config;

class ItemStorage
{
    ItemDefine.ItemGeneralType storageType;
    Dictionary<int, Dictionary<int, int>> itemDic = new Dictionary<int, Dictionary<int, int>>(); 
        /// <summary>
        /// 第一个int为子类型，第二个值为Id
        /// </summary>
     


    private ItemStorage() { }

    /// <summary>
    /// Both constructors are private, so CreateItemStorage is the only way to build an instance.
    /// </summary>
    private ItemStorage(ItemDefine.ItemGeneralType itemType)
    {
        storageType = itemType;
    }

    public Dictionary<int, Dictionary<int, int>> ItemDic
    {
        get
        {
            return itemDic;
        }
    }

    public ItemDefine.ItemGeneralType StorageType
    {
        get
        {
            return storageType;
        }
    }

    public static ItemStorage CreateItemStorage(ItemDefine.ItemGeneralType itemType)
    {
        if (itemType.Equals(ItemDefine.ItemGeneralType.None) || itemType.Equals(ItemDefine.ItemGeneralType.Max))
        {
            Log.Error("Create ItemStorage Failed，ItemType Error type = " + itemType.ToString());
            return null;
        }

        return new ItemStorage(itemType);
    }

    public bool IsSubTypeOfCurrentStorageType(ItemDefine.ItemType subType)
    {
        return ItemDefine.GetGeneralItemType(subType) == storageType;
    }

    //id 为configid 道具数量大于0，则添加 道具数量小于0 少于0则删除
    public bool AddItem(int id, int num)
    {
        
        // Rejects unknown ids, a zero change and items outside this storage's general type by
        // returning false. A missing id first gets a zero entry, then the change is applied. A
        // result below zero is logged and leaves the stored count unchanged. Example: with 3
        // stored, num -5 gives -2 and fails, while num 2 stores 5.
        Assets.Scripts.Config.ItemConfig tItemConfig = ConfigManager.GetItemConfig(id);
        if (tItemConfig == null || num == 0 || !IsSubTypeOfCurrentStorageType((ItemDefine.ItemType)tItemConfig.type))
        {
            return false;
        }
        bool tSucceed = false;
        int tModifyNum = 0;
        Dictionary<int, int> tInfoDic = null;
        if (!itemDic.TryGetValue(tItemConfig.type,out tInfoDic))
        {
            tInfoDic = new Dictionary<int, int>();
            itemDic.Add(tItemConfig.type, tInfoDic);
        }

        if (!tInfoDic.TryGetValue(tItemConfig.id, out tModifyNum))
        {
            tInfoDic.Add(tItemConfig.id, 0);
        }

        tModifyNum += num;
        if (tModifyNum < 0)
        {
            tSucceed = false;
            Log.Error("Add Item Failed ,Item num Not Enough result = " + tModifyNum + ",num = " + num);
            return tSucceed;
        }
        else
        {
            itemDic[tItemConfig.type][tItemConfig.id] = tModifyNum;
            tSucceed = true;
        }

        if (!tSucceed)
        {
            Log.Error("Add Item Failed ,ItemSubType Not Sub Of StorageType ,id = " + id);
        }
        return tSucceed;
    }


    /// <summary>
    /// Sums the counts of every id under the type code; a type outside this storage, or one never
    /// added, returns 0.
    /// </summary>
    public int GetNum(ItemDefine.ItemType subType)
    {
        if (!IsSubTypeOfCurrentStorageType(subType))
        {
            return 0;
        }
        int tItemNum = 0;
        Dictionary<int, int> tDic = null;
        if (itemDic.TryGetValue((int)subType, out tDic))
        {
            foreach(int num in tDic.Values)
            {
                tItemNum += num;
            }
        }
           
        return tItemNum;
    }

    /// <summary>
    /// Returns 0 when the id's config is missing, belongs to another general type, or was never
    /// added.
    /// </summary>
    public int GetNum(int id)
    {
        int tNum = 0;

        Assets.Scripts.Config.ItemConfig tItemConfig = ConfigManager.GetItemConfig(id);
        if (tItemConfig != null && IsSubTypeOfCurrentStorageType((ItemDefine.ItemType)tItemConfig.type))
        {
            Dictionary<int,int> tDic = null;
            if (itemDic.TryGetValue(tItemConfig.type,out tDic))
            {
                tDic.TryGetValue(tItemConfig.id,out tNum);
            }
        }

        return tNum;
    }

    /// <summary>
    /// Totals every count across all type buckets.
    /// </summary>
    public int AllNum()
    {
        int tNum = 0;
        foreach(Dictionary<int,int> tDic in itemDic.Values)
        {
            foreach(int tItemNum in tDic.Values)
            {
                tNum += tItemNum;
            }
        }
        return tNum;
    }

    /// <summary>
    /// Drops the whole type bucket with all its ids; returns false when the type was never added.
    /// </summary>
    public bool Clear(ItemDefine.ItemType subType)
    {
        if (itemDic.ContainsKey((int)subType))
        {
            return itemDic.Remove((int)subType);
        }
        return false;
    }

    public void ClearAll()
    {
        itemDic.Clear();
    }



    /// <summary>
    /// Logs the storage type with the AllNum total instead of returning a string.
    /// </summary>
    public void ToString()
    {
        StringBuilder tInfo = new StringBuilder();
        tInfo.Append(storageType.ToString() + "  COUNT :" + AllNum());
        Log.Info(tInfo.ToString());
    }
}
