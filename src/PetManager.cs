/*
 * Keeps the player's pet list, spawns the selected pet into its own pool and relays shop actions.
 * Each Request method calls PetNetwork, which calls the matching Response method directly. The
 * selected pet is the list entry whose id matches the player component's "Pet" value, so the list
 * must be filled through GetPetListResponse before CreatePet can find it. curPet holds the live
 * pet until DestoryPet clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Scripts.Config;

class PetManager : TSingleton<PetManager> {
	private SpawnPool petSpawnpool;
	private List<PrefabPool> petPrefabPoolList;
	[HideInInspector]
	public PetController curPet;
	private List<PetItem> pet_list = new List<PetItem>();
	private PetItem curSelectPetItem;
	public PetSelectGrid curSelectGrid;
	public PetSelectGrid curBuyGrid;
	public EntityBaseComponent Com
	{
		get
		{
			return Assets.Scripts.PlayerComponent._Util.EntityManager.Instance.GetMainPlayerComponent<EntityBaseComponent> ();
		}
	}
	/// <summary>
	/// Each read scans the list. When nothing matches, it returns a fresh PetItem, and CreatePet
	/// spawns nothing when that item's id is 0.
	/// </summary>
	public PetItem CurSelectPetItem
	{
		get
		{
			foreach(var item in pet_list)
			{
				if(item.id == Com.GetValueT<int>("Pet",0))
					return item;
			}
			return new PetItem();
		}
	}

	public List<PetItem> getPetList() {
		return pet_list;
	}

	public int getLevel(int id) {
		foreach (PetItem item in pet_list) {
			if (id == item.id) {
				return item.level;
			}
		}
		return 0;
	}

	/// <summary>
	/// Creates the "Pet" pool only once. Each prefab pool allows a single instance, with no preload
	/// and no culling of despawned instances.
	/// </summary>
	private void initPool() {
		if (!PoolManager.Pools.ContainsKey("Pet")) {
			PoolManager.Pools.Create("Pet");
			
			petSpawnpool = PoolManager.Pools["Pet"];
			petPrefabPoolList = new List<PrefabPool>();
			petPrefabPoolList.AddRange(PrefabManager.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.Pet).Values);
			foreach (PrefabPool prefabPool in petPrefabPoolList) {
				if (!petSpawnpool._perPrefabPoolOptions.Contains(prefabPool)) {
					prefabPool.preloadAmount = 0;
					prefabPool.limitInstance = true;
					prefabPool.limitAmount = 1;
					prefabPool.cullDespawned = false;
					petSpawnpool._perPrefabPoolOptions.Add(prefabPool);
					petSpawnpool.CreatePrefabPool(prefabPool);
				}
			}
		}
	}

	public PetController CreatePet() {
		initPool();
		curPet = null;
		if (CurSelectPetItem.id != 0) {
			PetConfig petConfig = ConfigManager.getPetConfig(CurSelectPetItem.id);
			// Spawns only if the pet's missionType equals the current mode, or if missionType is 3
			// and the mode is 0 or endless.
			if (petConfig.missionType == (int)(SceneManager.GetManager.currentSelectMode) ||
			    (petConfig.missionType == 3 && (int)(SceneManager.GetManager.currentSelectMode) == 0) ||
			    (petConfig.missionType == 3 && SceneManager.GetManager.currentSelectMode == MissionType.ENDLESS_TYPE)) {
				PrefabPool petPrefabPool = PrefabManager.Instance.GetPrefabPool(PrefabManager.PrefabType.Pet, CurSelectPetItem.id);
				// Adding PetController runs its Awake, and so init, right away.
				curPet = petSpawnpool.Spawn(petPrefabPool.prefab).gameObject.AddComponent<PetController>();
			}
		}
		
		return curPet;
	}
	
	public void DestoryPet() {
		GameObject.Destroy(curPet.gameObject);
		curPet = null;
	}
	
	/**
	 * pet select
	 */
	public void GetPetListRequest() {
		PetNetwork.Instance.GetPetsListRequest();
	}
	
	/// <summary>
	/// Stores the list, then rebuilds the grids only if the select panel is active. Any exception
	/// during the rebuild is discarded.
	/// </summary>
	public void GetPetListResponse(List<PetItem> pet_list) {
		this.pet_list = pet_list;
		try
		{
			if(PetSelectPanel.Instance.gameObject.activeInHierarchy)
				PetSelectPanel.Instance.gridContain.GetComponent<PetSelectGridCreator>().CreateGrids();
		}
		catch
		{}
	}
	
	public void SelectPetRequest(int id) {
		PetNetwork.Instance.SelectPetRequest(id);
	}
	
	public void SelectPetResponse(bool selectSuccess) {

	}
	
	public void BuyPetRequest(int id) {
		PetNetwork.Instance.BuyPetRequest(id);
	}
	
	public void BuyPetResponse(PetItem item) {
		// Removes any entry with the same id before adding, so each id appears once.
		if (pet_list != null && !pet_list.Contains(item)) {
			for(int i = 0; i < pet_list.Count; i++)
			{
				if(pet_list[i].id == item.id)
				{
					pet_list.Remove(pet_list[i]);
					break;
				}
			}
			pet_list.Add(item);
		}
		if (curBuyGrid != null) {
			curBuyGrid.SetBuyDone();
		}
		if (PetAndChaGetSharePanel.Instance != null && PetSelectPanel.Instance.gameObject.activeSelf) {
			PetAndChaGetSharePanel.Instance.DisPlayShare(1,item.id);
		}
	}
	
	public void LevelUpRequest(int id) {
		PetNetwork.Instance.PetLevelUpRequest(id);
	}
	
	/// <summary>
	/// Updates the existing entry in place; an unknown id changes nothing and leaves the panel
	/// alone.
	/// </summary>
	public void LevelUpResponse(PetItem item) {
		PetItem petItem = getPetItem(item.id);
		if(petItem != null)
		{
			petItem.level = item.level;
			petItem.total_times = item.total_times;
			PetLevelupPanel.Instance.Init();
		}
	}

	public PetItem getPetItem(int id) {
		foreach(var item in pet_list)
		{
			if(item.id == id)
				return item;
		}
		return null;
	}
}
