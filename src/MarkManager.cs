/*
 * Score feedback for picked-up items and caught animals. catchItem shows an item's configured
 * score on the in-game panel and a floating mark whose value depends on the item's type range.
 * catchAnimal records 100 for the animal's type and shows a floating 100.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;

public class EatAniamlRecoed
{
	private int animalType;
	private int score;
}

public class MarkManager : TSingleton<MarkManager>
{
	//动物元素被记录的动画种类（暂时根据物品种类记录）
	Dictionary<int, int> catchedItem = new Dictionary<int, int>();
	//动物元素被记录的动画种类（暂时根据动物种类记录）
	Dictionary<int, int> catchedAnimal = new Dictionary<int, int>();
 
	List<EatAniamlRecoed> catchAnimal_list = new  List<EatAniamlRecoed>();
 
	public void catchItem(ItemDefine.ItemType itemType, int itemId)
	{
		// Item id 0 returns at once, with nothing scored or shown.
		if(itemId == 0) return;
		float score = itemId == 0? 0f : ConfigManager.GetItemConfig(itemId).score;
		// No score and no floating mark are shown while the player is stuck or dead.
		if(!GamePlayer.Instance.IsStucking && !GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead))
		{
			InGamePanel.Instance.setMarkLab(score);
			
			//生成动画物品
			if(itemType > ItemDefine.ItemType.AnimalItemStart && itemType < ItemDefine.ItemType.AnimalItemEnd)
			{
				if(itemType == ItemDefine.ItemType.AniamlBrick)
				{
					Debug.Log("Get obstacle 50");
					FloatMarkPanel.Instance.createFloatMark(50);
				}
				else
				{
					FloatMarkPanel.Instance.createFloatMark(20);
				}
			}
			else if(itemType > ItemDefine.ItemType.FootMaterialSubclassStart && itemType < ItemDefine.ItemType.FootMaterialSubclassEnd)
			{
				FloatMarkPanel.Instance.createFloatMark(10);
			}
			else if(itemType > ItemDefine.ItemType.PropSubclassStart && itemType < ItemDefine.ItemType.PropSubclassEnd)
			{
				FloatMarkPanel.Instance.createFloatMark(10);
			}
		}
		
	}
	
	public void catchAnimal(AnimalController animal)
	{
		// The value is overwritten rather than added to, so catching the same animal type twice
		// still stores 100.
		catchedAnimal[(int)animal.animalType] = 100;
		
		FloatMarkPanel.Instance.createFloatMark(100);
	}
}
