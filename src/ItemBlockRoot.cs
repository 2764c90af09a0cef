/*
 * Spawns pooled item-block prefabs and turns them into loose items on a track block.
 * AttachItemBlock maps an id to a prefab path and spawns the block through AttachItemBlockMesh.
 * InitItems then walks each ItemGenerateRoot under the block, spawns one item per child transform
 * of each generator and hands the items to the TrackBlock. The static load_prefabs dictionary and
 * itemBlockPool are filled lazily on the first spawn and shared by all blocks. Once its items
 * exist the block despawns itself, so it only lives long enough to supply their positions.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Assets.Scripts.Config;
using UnityEngine;

class ItemBlockRoot : SpawnBase
{
	/// <summary>
	/// Shared by all blocks and filled on the first AttachItemBlockMesh call; AttachItemBlock reads
	/// it for the prefab pool the block is later despawned into.
	/// </summary>
	public static Dictionary<string, PrefabPool> load_prefabs;
	public static SpawnPool itemBlockPool = null;
	/// <summary>
	/// Registers each non-null item-block prefab pool with the ItemBlock spawn pool; nothing is
	/// registered when the dictionary is null or empty.
	/// </summary>
	public static void LoadResource()
	{
		SpawnPool tPool = PoolManager.Pools[ItemDefine.ITEM_BLOCK_POOL_NAME];
		Dictionary<string, PrefabPool> tDIc = PrefabManager.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.ItemBlock);
		if (tDIc == null || tDIc.Count == 0)
		{
			return;
		}
		foreach (PrefabPool tPrefabPool in tDIc.Values)
		{
			if (tPrefabPool != null)
			{
				tPool.CreatePrefabPool(tPrefabPool);
			}
		}
	}

	public ItemDefine.ItemBlockUnitType itemBlockUnitType;


	/// <summary>
	/// Logs and returns null when the id has no path or the path has no pool entry; otherwise
	/// returns the spawned block once its items have been created.
	/// </summary>
	public static ItemBlockRoot AttachItemBlock(int id, Vector3 position,TrackBlock contentBlock)
	{
		ItemBlockRoot tItemBlockRoot = null;
		string tFullPath = PrefabManager.Instance.GetFullPathWithId(PrefabManager.PrefabType.ItemBlock, id);
		if (string.IsNullOrEmpty(tFullPath))
		{
			Log.Error("AttachItemBlock Failed,For The Reason fullpath = null,id = " + id);
			return null;
		}

		GameObject tItemBlockMesh = AttachItemBlockMesh(tFullPath);
		if (tItemBlockMesh == null)
		{
			Log.Error("AttachItemBlock Failed,For The Reason itemBlockMesh null,path:" + tFullPath);
			return null;
		}

		tItemBlockMesh.transform.position = position;
		// A prefab without the component gets one added, so every spawned block can run InitItems
		// and DestroySelf.
		ItemBlockRoot tBlockRoot = tItemBlockMesh.GetComponent<ItemBlockRoot>();
		if (tBlockRoot == null)
		{
			tBlockRoot = tItemBlockMesh.AddComponent<ItemBlockRoot>();
		}

		// load_prefabs is filled at this point because AttachItemBlockMesh loaded it and found
		// this path just above.
		tBlockRoot.prefabPool = load_prefabs[tFullPath];
		tBlockRoot.InitItems(contentBlock);

		tItemBlockRoot = tBlockRoot;
		return tItemBlockRoot;
	}

	public static GameObject AttachItemBlockMesh(string fullPath)
	{
		PrefabPool tPrefabPool = null;
		Transform tResultTransform = null;

		if (load_prefabs == null)
		{
			load_prefabs = PrefabManager.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.ItemBlock);
		}

		if (load_prefabs.ContainsKey(fullPath))
		{
			tPrefabPool = load_prefabs[fullPath];
		}

		if (tPrefabPool == null)
		{
			return null;
		}


		if (itemBlockPool == null)
		{
			itemBlockPool = PoolManager.Pools[ItemDefine.ITEM_BLOCK_POOL_NAME];
		}
		tResultTransform = itemBlockPool.Spawn(tPrefabPool.prefab, Vector3.zero, Quaternion.identity, true, true);
		return tResultTransform.gameObject;
	}

	public void InitItems(TrackBlock contentBlock)
	{
		ItemGenerateRoot[] tItemGennerateArray = gameObject.GetComponentsInChildren<ItemGenerateRoot>();
		GeneralItem tItem = null;
		if (tItemGennerateArray != null)
		{
			int tCount = 0;
			foreach (ItemGenerateRoot tItemGenerate in tItemGennerateArray)
			{
				if (tItemGenerate == null)
				{
					continue;
				}
				// A positive itemId on the generator wins; otherwise an id is chosen from the
				// generator's item type.
				int tItemId = tItemGenerate.itemId > 0 ? tItemGenerate.itemId : ItemManager.Instance.GetItemIdWithType(tItemGenerate.GenerateItemType);

                for (int i = 0; i < tItemGenerate.transform.childCount;++i )
                {
                    // Coin types go through GeneralItemCoins so that their frame animation is set
                    // up.
                    if (tItemGenerate.GenerateItemType == ItemDefine.ItemType.Coins || tItemGenerate.GenerateItemType == ItemDefine.ItemType.SliverCoins || tItemGenerate.GenerateItemType == ItemDefine.ItemType.CopperCoins)
                    {
                        tItem = ItemManager.Instance.GeneralItemCoins(tItemGenerate.GenerateItemType, tItemGenerate.transform.GetChild(i).transform.position);
                    }
                    else
                    {
                        tItem = GeneralItem.AttachGeneralItem(tItemId, tItemGenerate.transform.GetChild(i).transform.position);
                    }

                    // A failed spawn logs and returns at once, so comboCount is not written and
                    // DestroySelf is not reached for this block.
                    if (tItem == null)
                    {
                        Log.Error("tbid:" + contentBlock.blockId + ",type:" + tItemGenerate.GenerateItemType.ToString() + ",id" + tItemId);
                        return;
                    }

                    tItem.isCombo = true;
                    tCount++;
                    contentBlock.AddGeneralItem(tItem);					
                }                
			}
			// Counts the items from all generators together. Example: two generators with 3 and 5
			// children give 8.
			contentBlock.comboCount = tCount;
		}

		DestroySelf();
	}

	public override void OnSpawned()
	{
		base.OnSpawned();
	}

	public void HideChild(GameObject root)
	{
	}

	public override void OnDespawned()
	{
		base.OnDespawned();
	}

	/// <summary>
	/// Re-parents under the pool's transform before despawning; nothing happens when itemBlockPool
	/// was never set.
	/// </summary>
	public override void DestroySelf()
	{
		if (itemBlockPool != null)
		{
			if (transform.parent != itemBlockPool.transform)
			{
				transform.parent = itemBlockPool.transform;
			}
			itemBlockPool.Despawn(transform, prefabPool, true, true);
		}
	}



}
