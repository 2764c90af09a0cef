/*
 * Singleton front end over ConfigManager for items. It lists item config ids, picks random
 * item-block ids by unit and fit type, and picks item ids by ItemType. It also spawns general and
 * animated coin items, and places floating boards and road boards on track blocks. Init loads the
 * id list and sets the ready flag; Count reports zero until Init has run. Choices are recomputed
 * from config on each call, except where itemTypeDic already holds a list for the requested type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Assets.Scripts.Config;
using UnityEngine;

class ItemManager : TSingleton<ItemManager>
{
    private List<int> itemConfigIdList;
    private Dictionary<int, BaseItem> items = new Dictionary<int, BaseItem>();
    private Dictionary<ItemDefine.ItemType, List<int>> itemTypeDic = new Dictionary<ItemDefine.ItemType, List<int>>();

    bool isReady = false;

    /// <summary>
    /// The setter writes only when the value changes; Init sets the backing field directly.
    /// </summary>
    public bool IsReady
    {
        get { return isReady; }
        set
        {
            if (value != isReady)
            {
                isReady = value;

            }
        }
    }

    /// <summary>
    /// 加载道具数据
    /// </summary>
    public void Init()
    {
        if (itemConfigIdList != null)
        {
            itemConfigIdList = null;
        }

        itemConfigIdList = ConfigManager.GetItemConfigIdList();

        isReady = true;
    }

    public ItemConfig GetItemConfig(int itemId)
    {
        return ConfigManager.GetItemConfig(itemId);
    }

    /// <summary>
    /// Zero before Init; otherwise the number of config ids loaded by the last Init.
    /// </summary>
    public int Count()
    {
        if (itemConfigIdList == null)
        {
            return 0;
        }

        return itemConfigIdList.Count;
    }


    public GameObject Instantiate(int id, ItemDefine.ItemType iType)
    {
        GameObject tObj = null;
        GameObject templateObj = null;


        return null;
    }

    /// <summary>
    /// Removing an id that is not present does nothing.
    /// </summary>
    public void deleteItem(int itemID)
    {
        if (items.ContainsKey(itemID))
        {
            items.Remove(itemID);
        }
    }

    /// <summary>
    /// On a repeated id the stored entry's amount goes up by one and the passed item is not kept.
    /// Example: adding id 7 twice leaves the first item stored, with its amount raised by 1.
    /// </summary>
    protected void AddToList(int id, BaseItem item)
    {
        if (items.ContainsKey(id))
        {
            items[id].amount += 1;
        }
        else
        {
            items.Add(id, item);
        }
    }

    /// <summary>
    /// Returns the ids whose itemBlockType equals the unit type's int value, skipping null configs.
    /// An empty list means no match; null means the config list itself was null.
    /// </summary>
    public List<int> GetItemBlockListIdWithType(ItemDefine.ItemBlockUnitType unitType)
    {
        List<ItemBlockConfig> tConfigList = ConfigManager.GetItemBlockConfigList();
        if (tConfigList == null)
        {
            return null;
        }

        List<int> tResult = new List<int>();

        foreach (ItemBlockConfig tConfig in tConfigList)
        {
            if (tConfig == null)
            {
                continue;
            }

            if (tConfig.itemBlockType == (int)unitType)
            {
                tResult.Add(tConfig.id);
            }
        }

        return tResult;
    }

    /// <summary>
    /// Returns 0 when nothing matches. UnityEngine.Random.Range with int bounds excludes the upper
    /// bound, so every index from 0 to Count-1 can be drawn. Example: the unit type matches ids
    /// 101, 102 and 103, and only 102 has the requested fitTrackBlockType, so the result is always
    /// 102.
    /// </summary>
    public int RandomItemBlockIdWithType(ItemDefine.ItemBlockUnitType unitType, ItemDefine.ItemBlockLimitType limitType = ItemDefine.ItemBlockLimitType.None)
    {
        List<int> tIdList = GetItemBlockListIdWithType(unitType);
        if (tIdList == null || tIdList.Count == 0)
        {
            return 0;
        }
        if (limitType != ItemDefine.ItemBlockLimitType.None)
        {
            List<int> tLimitResult = new List<int>();
            foreach (int tId in tIdList)
            {
                ItemBlockConfig tConfig = ConfigManager.GetItemBlockConfig(tId);
                if (tConfig != null && tConfig.fitTrackBlockType == (int)limitType)
                {
                    tLimitResult.Add(tId);
                }
            }
            // The list is a fresh one from GetItemBlockListIdWithType, so filtering it in place
            // touches no shared state.
            tIdList.Clear();
            tIdList.AddRange(tLimitResult);
        }


        int tResult = 0;
        if (tIdList.Count > 0)
        {
            tResult = tIdList[UnityEngine.Random.Range(0, tIdList.Count)];
        }

        return tResult;

    }


    /// <summary>
    /// Returns the list held in itemTypeDic when there is one for the type. Otherwise it builds a
    /// new list of every nonzero config id whose config type equals the ItemType value.
    /// </summary>
    public List<int> GetItemListWithType(ItemDefine.ItemType itemType)
    {
        if (itemTypeDic != null && itemTypeDic.ContainsKey(itemType))
        {
            return itemTypeDic[itemType];
        }

        List<int> tList = ConfigManager.GetItemConfigIdList();
        List<int> tResult = new List<int>();
        ItemConfig tConfig = null;
        for (int i = 0; i < tList.Count; i++)
        {
            if (tList[i] != 0)
            {
                tConfig = ConfigManager.GetItemConfig(tList[i]);
                if (tConfig != null && tConfig.type == (int)itemType)
                {
                    tResult.Add(tConfig.id);
                }
            }
        }

        return tResult;
    }




    /// <summary>
    /// Returns 0 when no config has the type and the single id when there is exactly one. Otherwise
    /// it returns the id at an index chosen by CoreUtility.Random over 0 to Count-1.
    /// </summary>
    public int GetItemIdWithType(ItemDefine.ItemType itemType)
    {
        List<int> tResultList = GetItemListWithType(itemType);
        if (tResultList == null || tResultList.Count == 0)
        {
            return 0;
        }

        if (tResultList.Count == 1)
        {
            return tResultList[0];
        }
        else
        {
            return tResultList[CoreUtility.Random(0f, tResultList.Count - 1)];
        }
    }

    public GeneralItem AttachGeneralItem(ItemDefine.ItemType itemType, Vector3 postion)
    {
        return GeneralItem.AttachGeneralItem(GetItemIdWithType(itemType), postion);
    }




    /// <summary>
    /// Only Coins, SliverCoins and CopperCoins get texture frames; any other type returns null
    /// without spawning. For a coin, an id is chosen by type, the item is spawned, and its child
    /// FrameAnimation3D is set to play the textures at 16 frames per second as a non-NGUI
    /// animation.
    /// </summary>
    public GeneralItem GeneralItemCoins(ItemDefine.ItemType coinsType, Vector3 postion)
    {
        Texture2D[] tResultArray = null;
        if (coinsType == ItemDefine.ItemType.Coins || coinsType == ItemDefine.ItemType.SliverCoins || coinsType == ItemDefine.ItemType.CopperCoins)
        {
            tResultArray = PrefabManager.Instance.coinTextureDic[(int)coinsType];
        }

        if (tResultArray != null)
        {
            int tId = GetItemIdWithType(coinsType);
            GeneralItem tResultItem = GeneralItem.AttachGeneralItem(tId, postion);
            // A failed spawn is returned as null, so callers such as ItemBlockRoot.InitItems see
            // the failure.
            if (tResultItem != null)
            {
                FrameAnimation3D tAnimation = tResultItem.CacheTransform.GetComponentInChildren<FrameAnimation3D>();
                FrameAnimationData tData = new FrameAnimationData();
                tData.isNGUIFrameAnimation = false;
                tData.frameTexture = tResultArray;
                tData.framesPerSeconds = 16;
                tAnimation.Init(tData);
            }
            return tResultItem;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Lays floating boards on ready cliff blocks near the player that lack one. A block qualifies
    /// when its signed distance along the player's direction is between -4 and distance. On the
    /// first qualifying block the code also walks back through PreTrackBlock. After the loop it
    /// walks forward from the last qualifying block through NextTrackBlock, so an unbroken run of
    /// eligible cliff blocks is covered even past the window. Example: with distance 30, a cliff
    /// block 10 ahead qualifies, and an adjacent eligible cliff just behind the window is reached
    /// by the backward walk.
    /// </summary>
    public void AddFloatingBoardInDistance(float distance)
    {
        if (GamePlayer.Instance != null && GamePlayer.Instance.ActiveTrackBlock.Count > 0)
        {
            float tDis = 0;
            TrackBlock tLast = null;
            bool tFirstFlag = false;
            //获取浮动板id
            int tItemId = GetItemIdWithType(ItemDefine.ItemType.FloatingBoard);
            // The offset comes from entry 1 of the board's ItemPlaceConfig and is converted into
            // each block's local position when the board is added.
            Vector3 tPosition = ConfigManager.GetItemPlaceConfig(tItemId).GetPlacePosition(1);

            foreach (TrackBlock tb in GamePlayer.Instance.ActiveTrackBlock)
            {
                if (tb != null && tb.Ready && tb.IsCliffBlock() && !tb.FloatingBoardEnable)
                {
                    tDis = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, tb.CacheTransform.position, GamePlayer.Instance.currentDirection);
                    if (tDis >= -4 && tDis <= distance)
                    {
                        if (!tFirstFlag)
                        {
                            tFirstFlag = true;
                            TrackBlock te = tb.PreTrackBlock;
                            while (te != null && te.IsCliffBlock() && te.Ready && !te.FloatingBoardEnable)
                            {
                                te.AddGeneralItem(tItemId, TrackBlock.TransformPositionToBlockPosition(te, tPosition));

                                te = te.PreTrackBlock;
                            }
                        }
                        tb.AddGeneralItem(tItemId, TrackBlock.TransformPositionToBlockPosition(tb, tPosition));
                        tLast = tb;
                    }
                }
            }
            if (tLast != null)
            {
                TrackBlock tEnd = tLast.NextTrackBlock;
                while (tEnd != null && tEnd.IsCliffBlock() && tEnd.Ready && !tEnd.FloatingBoardEnable)
                {
                    tEnd.AddGeneralItem(tItemId, TrackBlock.TransformPositionToBlockPosition(tEnd, tPosition));

                    tEnd = tEnd.NextTrackBlock;
                }
            }


        }
    }

    /// <summary>
    /// Maps flag 2 to item 5106, flag 1 to 5105 and flag 5 to 5104; any other flag, a null block,
    /// or a missing place config adds nothing.
    /// </summary>
    public void AttachRoadBoard(TrackBlock tb, int flag)
    {
        if (tb!=null)
        {
            int tItemId = 0;
            if (flag == 2)//向左
            {
                tItemId = 5106;
            }
            else if (flag == 1)
            {
                tItemId = 5105;
            }
            else if (flag == 5)
            {
                tItemId = 5104;
            }

            if (tItemId != 0)
            {
                ItemPlaceConfig tBoardConfig = ConfigManager.GetItemPlaceConfig(tItemId);
                if (tBoardConfig != null)
                {
                    tb.AddGeneralItem(tItemId, TrackBlock.TransformPositionToBlockPosition(tb, tBoardConfig.GetPlacePosition(1)));
                }
            }
        }
    }

}
