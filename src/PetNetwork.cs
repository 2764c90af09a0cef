/*
 * Serves pet requests locally. PropRecord charges costs and stores levels, the config supplies use
 * counts, and each result goes straight to PetManager's response method.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Record;
using Assets.Scripts.Config;
using Assets.Scripts;

public class PetNetwork : TSingleton<PetNetwork> {
	public PetNetwork() {
	}
	
	public void RegisterCallback() {
	}
	
	public void BuyPetRequest(int id) {
		PetConfig config = ConfigManager.getPetConfig(id);
		// When COST reports failure, no level changes and only a warning is logged.
		if (PropRecord.COST(config.costType, config.buy_cost, false)) {
			PetItem item = new PetItem();
			item.id = config.id;
			item.level = PropRecord.addPetLevel(config.id, 1);
			// Use count comes from the config limit at the new level.
			item.total_times = (int)config.getLimit(item.level);
			GameCenterLogSender.Instance.sendCurrencyCostLog(1, id, "pet", config.costType, config.buy_cost);
			PetManager.Instance.BuyPetResponse(item);
		}else
		{
			Log.Warning("buy Pet failed");
		}
	}
	
	public void PetLevelUpRequest(int id) {
		PetConfig config = ConfigManager.getPetConfig(id);
		// The cost is read for the current level, before addPetLevel raises it.
		PetLevelConfig petLevelConfig = ConfigManager.getPetLevelConfig(PropRecord.getPetLevel(id));
		if (PropRecord.COST(petLevelConfig.cost_type, petLevelConfig.cost, false)) {
			PetItem item = new PetItem();
			item.id = id;
			item.level = PropRecord.addPetLevel(id, 1);
			GameCenterLogSender.Instance.sendCurrencyCostLog(2, id, "pet", petLevelConfig.cost_type,  petLevelConfig.cost);
			
			item.total_times = (int)config.getLimit(item.level);
			
			PetManager.Instance.LevelUpResponse(item);
		} else
		{
			Log.Warning("Strenth Pet failed");
		}
	}
	
	public void GetPetsListRequest() {
		List<PetConfig> list = ConfigManager.getPetConfigList();
		List<PetItem> pet_list = new List<PetItem>();
		foreach (PetConfig config in list) {
			PetItem item = new PetItem();
			item.id = config.id;
			item.level = PropRecord.getPetLevel(config.id);
			// Pets at level 0 get no total_times set.
			if (item.level > 0) {
				PetConfig confg = ConfigManager.getPetConfig(config.id);
				item.total_times = (int)confg.getLimit(item.level);
			}
			pet_list.Add(item);
		}
		PetManager.Instance.GetPetListResponse(pet_list);
	}
	
	public void SelectPetRequest(int id) {
		// The response is sent before the selection is stored under "Pet".
		PetManager.Instance.SelectPetResponse(true);
		
		PropRecord.setPropCount("Pet",id);
	}
}
