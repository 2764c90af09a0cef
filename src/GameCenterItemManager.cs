/*
 * Loads item definitions from an XML resource into a dictionary keyed by item id, the first time
 * the singleton is read. Items are then found by map id and tag. Call InitItemCostDict before a
 * run: it stores a diamond baseline and empties the cost table. AddItemCost then adds up negative
 * counts per item, and GetCostItemsList and GetCostDiamond report spending since that baseline.
 * GetHaveItemsList lists the items currently held as "id_count" pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using Mono.Xml;
using System.Security;
using Assets.Scripts.Record;

public class GameCenterItemManager
{
	/// <summary>
	/// Keyed by itemId. Dictionary.Add throws if the XML repeats an itemId.
	/// </summary>
	private Dictionary<int, GameCenterItem> itemDic = new Dictionary<int, GameCenterItem>();
	/// <summary>
	/// itemId mapped to the summed count removed since the last InitItemCostDict. Values are zero
	/// or negative.
	/// </summary>
	private Dictionary<int, int> itemCostDict = new Dictionary<int, int>();
	/// <summary>
	/// Diamond count stored by InitItemCostDict. Until that runs it is 0, so GetCostDiamond returns
	/// the current count negated.
	/// </summary>
	private int diamond;
	
	private static Dictionary<string, int> di;
	
	public GameCenterItemManager()
	{
	}
	
	private static GameCenterItemManager mInstance = null;
	public static GameCenterItemManager Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameCenterItemManager();
				// initXML runs once, when the instance is created. A second call would re-add the
				// same keys and throw.
				mInstance.initXML();
			}
			return mInstance;
		}
	}
	
	/// <summary>
	/// 解析文件配置表——》道具相关信息
	/// </summary>
	public void initXML()
	{		
		// `as TextAsset` yields null if the resource is missing, and reading content.text then
		// throws.
		TextAsset content = Resources.Load("Config/items_letang", typeof(TextAsset)) as TextAsset;
		SecurityParser parser = new SecurityParser();
		parser.LoadXml(content.text);
		SecurityElement root_item = parser.ToXml();
 		
		foreach (SecurityElement item in root_item.Children) 
		{
			// Only children tagged "Item" become items. Unknown child tags are skipped, and
			// int.Parse throws on non-numeric id text.
			if (item.Tag == "Item") 
			{
				GameCenterItem gameCenterItem = new GameCenterItem();
				foreach (SecurityElement elm_item in item.Children) 
				{
					switch (elm_item.Tag) {
					case "itemId":
						gameCenterItem.itemId = int.Parse(elm_item.Text);
						break;
					case "mapId":
						gameCenterItem.mapId = int.Parse(elm_item.Text);
						break;
					case "name":
						gameCenterItem.name = elm_item.Text;
						break;
					case "spriteName":
						gameCenterItem.spriteName = elm_item.Text;
						break;
					case "description":
						gameCenterItem.desc = elm_item.Text;
						break;
					case "tag":
						gameCenterItem.tag = elm_item.Text;
						break;
					default:
						break;
					}
				}
				itemDic.Add(gameCenterItem.itemId, gameCenterItem);
			}
		}
	}
	
	/// <summary>
	/// 通过地图道具id，获取游戏中心道具信息
	/// </summary>
	/// <param name="mapId">Map identifier.</param>
	public GameCenterItem GetItemByMapId(int mapId, string tag)
	{
		// Linear scan that returns the first item matching both mapId and tag.
		foreach (KeyValuePair<int, GameCenterItem> p in itemDic)
		{
			GameCenterItem tmpItem = p.Value;
			if (tmpItem.mapId == mapId && tmpItem.tag == tag) {
				return tmpItem;
			}
		}
		// For tag "task" a blank item is returned instead of null. Callers such as
		// sendCurrencyCostLog therefore still proceed, while any other tag yields null.
		if (tag == "task")
		{
			return new GameCenterItem();
		}
		return null;
	}
	
	/// <summary>
	/// 组合道具列表字符串——用于百度log上报
	/// </summary>
	/// <returns>The have items list.</returns>
	public string GetHaveItemsList()
	{
		string str = string.Empty;
		
		// Items with counts 5 and 5 for ids 1 and 2 give "1_5,2_5". Items with a zero count are
		// left out.
		foreach (KeyValuePair<int, GameCenterItem> p in itemDic)
		{
			GameCenterItem gameCenterItem = p.Value;
			int itemCount = gameCenterItem.Count;
			if (itemCount > 0) {
				//道具id_个数,：道具id_个数,
				str += gameCenterItem.itemId + "_" + itemCount + ",";//1_5,2_5
			}
		}
		
		//去掉最后一个","
		if (str.Length > 0)
		{
			// Drops the trailing comma. An empty result stays empty.
			str = str.Remove(str.Length - 1, 1);
		}
		return str;
	}

	public void InitItemCostDict()
	{
		diamond = PropRecord.getPropCount("Diamond");
		itemCostDict.Clear();
	}
	
	public void AddItemCost(int mapId, int count)
	{
		// Only items tagged "prop" are tracked. A map id with no match is ignored.
		GameCenterItem curItem = GetItemByMapId(mapId, "prop");
		if (curItem == null)
		{
			return;
		}
		if (itemCostDict.ContainsKey(curItem.itemId)) {
			// Calls with counts 2 and then 3 for the same item leave -5.
			itemCostDict[curItem.itemId] -= count;
		} else {
			itemCostDict.Add(curItem.itemId, -count);
		}
	}
	
	/// <summary>
	/// 组合道具扣除列表字符串——用于百度log上报
	/// </summary>
	/// <returns>The have items list.</returns>
	public string GetCostItemsList()
	{
		string str = string.Empty;
		
		foreach (KeyValuePair<int, int> p in itemCostDict)
		{
			// Example output: "3_-5,4_-1".
			str += p.Key + "_" + p.Value + ",";
		}

		//去掉最后一个","
		if (str.Length > 0)
		{
			str = str.Remove(str.Length - 1, 1);
		}
		return str;
	}
	
	public int GetCostDiamond()
	{
		// Positive when diamonds were spent: a baseline of 100 and a current count of 70 give 30.
		return diamond - PropRecord.getPropCount("Diamond");
	}
}
