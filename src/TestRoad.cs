/*
 * Builds one track segment for testing. Awake loads configs and prefabs, then creates each block
 * that segment config segmentId lists on base road baseRoidId. Each new block is linked to the
 * previous one and moved so its path starts where that one ends. Once a block has a successor, its
 * path is rebuilt and coins and items are mounted on it, so the segment's last block gets none.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;
using System.Text;

public class TestRoad : MonoBehaviour
{
    /// <summary>
    /// Base road config id: it picks the block model, and the value 1005 switches Mount_Item to
    /// another set of item ids.
    /// </summary>
    public int baseRoidId = 1001;
    public int segmentId = 8007;

    void Awake()
    {
        ConfigManager.LoadAllConfig();
        TSingleton<PrefabManager>.Instance.LoadResources();
        
        //调用区块段
        TrackBlockSegmentConfig config = ConfigManager.GetTrackBlockSegmentConfig(segmentId);
        // Block ids in segment order; each is created and then joined to the block before it.
        List<int> idList = config.GetBlockTypeOfTrackBlockSegment();
        TrackBlock preTrackBlock = null;
        foreach (int blockId in idList)
        {
            TrackBlock trackBlock = createTrackBlock(baseRoidId, blockId);
            trackBlock.CacheTransform.position = Vector3.zero;
            trackBlock.CacheTransform.parent = this.transform;
            if (preTrackBlock != null)
            {
                trackBlock.PreTrackBlock = preTrackBlock;
                preTrackBlock.NextTrackBlock = trackBlock;
                // The previous block's world path list is reset and rebuilt now that it has a
                // neighbour; Mount_Item reads this list when it places two items.
                preTrackBlock.TrackBlockVectorPath = new List<Vector3>();
                preTrackBlock.CreateBezierPath();
                Vector3 left = Vector3.zero;
                // The new block's first local path point is used as its start only when its path
                // has at least two points; otherwise the start stays at zero.
                if (trackBlock.TrackBlockLocalVectorPath != null && trackBlock.TrackBlockLocalVectorPath.Count >= 2)
                {
                    left = trackBlock.TrackBlockLocalVectorPath[0];
                }
                if (preTrackBlock.TrackBlockLocalVectorPath != null && preTrackBlock.TrackBlockLocalVectorPath.Count > 0)
                {
                    // right is the previous block's last path point in world space, and the block
                    // moves by right minus its start. For an unrotated block, a right of (0,0,20)
                    // and a start of (0,0,-5) move it to (0,0,25), so its start lands on (0,0,20).
                    Vector3 right = preTrackBlock.CacheTransform.TransformPoint(preTrackBlock.TrackBlockLocalVectorPath[preTrackBlock.TrackBlockLocalVectorPath.Count - 1]);
                    left = right - left;
                    trackBlock.CacheTransform.position += left;
                    float yRotate = preTrackBlock.LastPathYRotate;
                    // The block is turned about the joint by the previous block's last yaw, and
                    // that yaw is added to its own, so turns accumulate along the chain.
                    trackBlock.CacheTransform.RotateAround(right, Vector3.up, yRotate);
                    trackBlock.LastPathYRotate += yRotate;
                    float y = TrackBlock.Get2DYPosition(preTrackBlock, trackBlock);
                    trackBlock.CacheTransform.position = new Vector3(trackBlock.CacheTransform.position.x,
                        trackBlock.CacheTransform.position.y + y, trackBlock.CacheTransform.position.z);
                }

                // Items go on the previous block, now that its path is final.
                Mount_Gold(preTrackBlock);

                Mount_Item(baseRoidId, preTrackBlock);

                if (trackBlock.TrackType == TrackBlockDefine.TrackBlockType._2dClif)
                {
                    trackBlock.CacheTransform.gameObject.SetActive(false);
                }
              

            }
            preTrackBlock = trackBlock;
        }
    }

    //创建区块
    static TrackBlock createTrackBlock(int roadId, int blockId)
    {
        // Loads the model named by the base road config, adds a TrackBlock component and fills it
        // from the block config; it logs and returns null when either config is missing.
        StringBuilder sb = new StringBuilder();
        BlockBaseConfig baseConfig = ConfigManager.GetBlockBaseConfig(roadId);
        if (baseConfig != null && baseConfig.name != null)
        {
            sb.Append(string.Format("Prefab/Environment/TrackBlock/{0}", baseConfig.modelName));
            GameObject roadRes = Instantiate(Resources.Load(sb.ToString())) as GameObject;
            TrackBlock trackBlock = roadRes.AddComponent<TrackBlock>();
            TrackBlockConfig trackBlockConfig = ConfigManager.GetTrackBlockConfig(blockId);
            if (trackBlockConfig != null)
            {
                TrackBlockDefine.TrackBlockType trackType = (TrackBlockDefine.TrackBlockType)trackBlockConfig.blockType;
                trackBlock.blockId = trackBlockConfig.id;
                trackBlock.BlockConfigData = trackBlockConfig;
                trackBlock.SetTrackBlockData(trackType, roadRes);
                trackBlock.CacheTransform = roadRes.transform;
                // The static TrackBlock.Count is incremented first, so indices run 1, 2, 3 across
                // all created blocks; block 4 with id 8 is named TB4__8.
                trackBlock.BlockIndex = TrackBlock.Count += 1;
                roadRes.name = "TB" + trackBlock.BlockIndex + "__" + blockId; //区块命名
                return trackBlock;
            }
        }
        Log.Error("base road id error, id = " + roadId);
        return null;
    }

    /// <summary>
    /// Runs only for blocks whose config mounts an item block. A configured itemBlockId of 0 means
    /// one is picked at random by the config's unit and limit types, and if that also yields 0,
    /// nothing is created.
    /// </summary>
    static void Mount_Gold(TrackBlock tb)
    {
        TrackBlockConfig config = tb.BlockConfigData;
        if (!config.IsMountItemBlock())
            return;

        int blockId = config.itemBlockId == 0 ? TSingleton<ItemManager>.Instance.RandomItemBlockIdWithType((ItemDefine.ItemBlockUnitType)config.itemBlockType, (ItemDefine.ItemBlockLimitType)config.fitTrackBlockType) : config.itemBlockId;
        Vector3 itemBlockPosition = config.GetItemBlockPosition();

        if (blockId == 0)
        {
            Log.Error("createGold failed. BlockId:" + tb.blockId + ",ItemBlockId:" + blockId);
            return;
        }

        string path = TSingleton<PrefabManager>.Instance.GetFullPathWithId(PrefabManager.PrefabType.ItemBlock, blockId);

        if (string.IsNullOrEmpty(path))
        {
            Log.Error("AttachItemBlock Failed,For The Reason fullpath = null,id = " + blockId);
            return;
        }
        GameObject generateRoot = Instantiate(Resources.Load(path)) as GameObject;
        generateRoot.transform.position = itemBlockPosition + TrackBlock.GetTrackBlockCenterPosition(tb);

        //置放在模型中的位置由模型数据配置所得
        ItemGenerateRoot[] itemgenerateRoot = generateRoot.GetComponentsInChildren<ItemGenerateRoot>();


        if (itemgenerateRoot == null)
        {
            return;
        }

        // Every child of each ItemGenerateRoot is one spawn point. Coin types get an animated coin
        // there; other types get an item whose id is the root's itemId or, when that is not
        // positive, one chosen by type.
        foreach (ItemGenerateRoot itemRoot in itemgenerateRoot)
        {
            if (itemRoot == null) continue;

            int itemId = itemRoot.itemId > 0 ? itemRoot.itemId : TSingleton<ItemManager>.Instance.GetItemIdWithType(itemRoot.GenerateItemType);

            for (int i = 0; i < itemRoot.transform.childCount; i++)
            {

                if (itemRoot.GenerateItemType == ItemDefine.ItemType.Coins || itemRoot.GenerateItemType == ItemDefine.ItemType.SliverCoins ||
                    itemRoot.GenerateItemType == ItemDefine.ItemType.CopperCoins)
                {
                    createCoins(itemRoot.GenerateItemType , itemRoot.transform.GetChild(i).transform.position);
                  
                }
                else
                {
                    createItem(itemId, itemRoot.transform.GetChild(i).transform.position);
                }
            }


        }

    }

    /// <summary>
    /// Places one or two items listed in the block config; an item id of 0 in the config means one
    /// is picked by item type.
    /// </summary>
    private static void Mount_Item(int baseId, TrackBlock tb)                                             //根据配置表将物品放置到区块上
    {
        TrackBlockConfig config = tb.BlockConfigData;
        if (!config.IsMountItem())
        {
            return;
        }
        int itemId = config.itemId == 0 ? TSingleton<ItemManager>.Instance.GetItemIdWithType((ItemDefine.ItemType)config.itemType) : config.itemId;

        // Base road 1005 swaps item ids for another set, and other bases swap them back. The
        // checks are separate ifs, so on 1005 a 4103 first becomes 4107 and can still become 4106
        // when itemType is 3011.
        if (baseId == 1005)
        {
            if (itemId == 4103)
            {
                itemId = 4107;
            }
            if (itemId == 4105 || itemId == 4016)
            {
                itemId = 4108;
            }
            else if (config.itemType == 3011)
            {
                itemId = 4106;
            }
        }
        else
        {
            if (itemId == 4107)
            {
                itemId = 4103;
            }
            if (itemId == 4108)
            {
                itemId = 4016;
            }
            if (itemId == 4106)
            {
                itemId = 4102;
            }
        }

        ItemPlaceConfig place = ConfigManager.GetItemPlaceConfig(itemId);

        if (place != null)
        {
            List<int> indexList = config.GetPositionIndexList();

            Vector3 blockPosition = TrackBlock.GetTrackBlockCenterPosition(tb);
            float yVal = 0f;

            // A single item goes to the first configured index, or, when none is listed, to a
            // random spot with the block's cliff flag passed to RandomPosition; either way it is
            // offset by the block centre.
            if (config.itemNum == 1)
            {
                Vector3 v3 = Vector3.zero;
                if (indexList == null || indexList.Count == 0)
                {
                    v3 = place.RandomPosition(tb.IsCliffBlock());
                }
                else
                {
                    v3 = place.GetPlacePosition(indexList[0]);
                }
                v3 = blockPosition + v3;

                createItem(itemId, v3);
            }
            else if (config.itemNum == 2)
            {
                Vector3 v1 = Vector3.zero;
                Vector3 v2 = Vector3.zero;
                Vector3 v3 = Vector3.zero;
                List<Vector3> pathList = tb.TrackBlockVectorPath;
                // With fewer than two indices, the items sit a third and two thirds along the
                // straight line from the first to the last path point, at the placement point's
                // world height; a path from (0,0,0) to (0,0,30) gives about z 10 and z 20.
                if (indexList == null || indexList.Count == 0)
                {
                    v3 = place.RandomPosition(tb.IsCliffBlock());
                    Vector3 dirV = pathList[pathList.Count - 1] - pathList[0];
                    v1 = pathList[0] + 0.33333f * dirV;
                    v2 = pathList[0] + 0.66666f * dirV;
                    yVal = (v3 + blockPosition).y;
                    v1.y = yVal;
                    v2.y = yVal;
                }
                else if (indexList.Count == 1)
                {
                    v3 = place.GetPlacePosition(indexList[0]);
                    Vector3 dirV = pathList[pathList.Count - 1] - pathList[0];
                    v1 = pathList[0] + 0.33333f * dirV;
                    v2 = pathList[0] + 0.66666f * dirV;
                    yVal = (v3 + blockPosition).y;
                    v1.y = yVal;
                    v2.y = yVal;
                }
                else if (indexList.Count >= 2)
                {
                    v1 = blockPosition + place.GetPlacePosition(indexList[0]);
                    v2 = blockPosition + place.GetPlacePosition(indexList[1]);
                }

                createItem(itemId, v1);
                createItem(itemId, v2);

            }
            else
            {
                Log.Error("AddGeneralItem Failed, itemNum is Invalid =  " + config.itemNum);
                return;
            }

        }

    }

    /// <summary>
    /// Only the three coin types have frame textures here; any other type, or a missing texture
    /// array, returns null. Otherwise the coin item is created from its type id and its
    /// FrameAnimation3D child runs at 16 frames per second.
    /// </summary>
    private static GameObject createCoins(ItemDefine.ItemType coinsType , Vector3 postion )
    {
        Texture2D[] tex = null;
        if (coinsType == ItemDefine.ItemType.Coins || coinsType == ItemDefine.ItemType.SliverCoins ||
            coinsType == ItemDefine.ItemType.CopperCoins)
        {
            tex = TSingleton<PrefabManager>.Instance.coinTextureDic[((int)coinsType)];
        }
        
        if (tex != null)
        {
            int id = TSingleton<ItemManager>.Instance.GetItemIdWithType(coinsType);
            GameObject CoinItem = createItem(id, postion);

            if (CoinItem != null)
            {
                FrameAnimation3D coinAnimation = CoinItem.GetComponentInChildren<FrameAnimation3D>();
                FrameAnimationData data = new FrameAnimationData();
                data.isNGUIFrameAnimation = false;
                data.frameTexture = tex;
                data.framesPerSeconds = 16;
                coinAnimation.Init(data);
            }
            return CoinItem;
        }
        return null;
    }


    /// <summary>
    /// Looks up the prefab path for the id; it logs and returns null when there is none, and
    /// otherwise instantiates the prefab at the position.
    /// </summary>
    private static GameObject createItem(int id, Vector3 positon)
    {
        string path = TSingleton<PrefabManager>.Instance.GetFullPathWithId(PrefabManager.PrefabType.EnvrionmentItem, id);
        if (string.IsNullOrEmpty(path))
        {
            Log.Error("AttachGeneralItem Failed,For The Reason Get FullPath null!");
            return null;
        }

        GameObject Item = Instantiate(Resources.Load(path)) as GameObject;
        Item.transform.position = positon;
        return Item;
    }
}
