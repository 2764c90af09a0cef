/*
 * Builds analytics logs and sends them through GameCenterSDK. Init gets a list of per-log on/off
 * flags. Off Android it feeds a fixed reply into SDKLinkUI.onGotInitLog, which forwards the data
 * to onGotInitLog here. Each send method first checks internet access and its log id's flag, so
 * nothing is sent until the flags arrive. It then fills a dictionary with panel, record and
 * gameplay state, formats it with Util.CreateLog and sends it. Helper methods derive the UI path,
 * road name and hero id strings.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Record;

public class GameCenterLogSender
{
	private static string TAG = "LogSender";
	
	/// <summary>
	/// Entry logid-1 holds the flag for that log id, and 1 enables it. Null until onGotInitLog
	/// accepts a reply.
	/// </summary>
	private int[] logsFlag = null;
	
	private static GameCenterLogSender mInstance;
	public static GameCenterLogSender Instance {
		get {
			if (mInstance == null) {
				mInstance = new GameCenterLogSender();
			}
			return mInstance;
		}
	}
	
	public void Init()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// Off Android, the fixed reply holds seven ones, which enables log ids 1 to 7.
			GameCenterSDK.Instance.Android_CallStatic("getLogInitT", "onGotInitLog");
		} else {
			SDKLinkUI.Instance.onGotInitLog("{'status':1,'data':[1,1,1,1,1,1,1]}");
		}
	}
	
	public void onGotInitLog(string data)
	{
		// An empty reply is ignored, and any earlier flags stay.
		if(data.Length == 0) return;
		Log.Error("{0}___onGotInitLog : {1}", TAG, data);
		
		LitJson.JsonData jd = LitJson.JsonMapper.ToObject(data);
		
		// Concatenating with "" compares status as text, so a numeric 1 and a string "1" both
		// match. Any other reply leaves the existing flags unchanged.
		if(jd["status"] + "" == "1" && jd["data"].IsArray)
		{
			LitJson.JsonData _jd_dlist = jd["data"];
			logsFlag = new int[_jd_dlist.Count];
			
			for(int i=0; i< _jd_dlist.Count; i++)
			{
				// Every element must parse as an int, or the whole reply throws before it is fully
				// stored.
				logsFlag[i] = int.Parse(_jd_dlist[i].ToString());
			}
		}
	}
	
    bool checkConditions(int logid) {
		// Internet is checked first, so nothing is sent offline. A logid larger than the flag
		// count throws an index error; with seven flags, logid 7 reads entry 6.
		return PaymentSDK.Instance.IsHaveInternet && logsFlag != null && 1 == logsFlag[logid - 1];
	}
	
	/// <summary>
	/// Checks run in priority order and the first match wins, so an open shop panel hides every
	/// other panel. Anything unmatched reports MainMenu.
	/// </summary>
	GameLogUIPath UIPath() {
		if (PanelManager.Instance.IsPanelActive (PanelType.CoinShopPanel)
		    || PanelManager.Instance.IsPanelActive (PanelType.EnergyShopPanel)
		    || PanelManager.Instance.IsPanelActive (PanelType.DiamondShopPanel)) {
			return GameLogUIPath.Shop;
		}
		if (PanelManager.Instance.IsPanelActive (PanelType.CharacterLevelUpPanel)
			|| PanelManager.Instance.IsPanelActive (PanelType.PetLevelupPanel)) {
			return GameLogUIPath.RolePetUpgrade;
		}
		if (PanelManager.Instance.IsPanelActive (PanelType.CharacterSelectPanel)) {
			return GameLogUIPath.RolePetBuy;
		}
		if (PanelManager.Instance.IsPanelActive (PanelType.PropPanel)) {
			if (SceneManager.GetManager.currentSelectMode == MissionType.ENDLESS_TYPE) {
				return GameLogUIPath.Endless;
			} else if (SceneManager.GetManager.currentSelectMode == MissionType.NS_TYPE) {
				return GameLogUIPath.NS;
		    }
		}
		if (PanelManager.Instance.IsPanelActive (PanelType.PvPRewardPanel)) {
			return GameLogUIPath.Result;
		}
		if (PanelManager.Instance.IsPanelActive (PanelType.InGameNoticePanel)) {
			// The result content wins over relive when both are active. If neither is active, the
			// method falls through to MainMenu.
			if (InGameNoticePanel.Instance.resultUIContent.activeSelf) {
				return GameLogUIPath.Result;
			}
			if (InGameNoticePanel.Instance.reliveUIContent.activeSelf) {
				return GameLogUIPath.Relive;
			}
		}
		return GameLogUIPath.MainMenu;
	}
	
	string RoadName() {
		TrackBlock tb = GamePlayer.Instance.CurrentTrackBlock;
		// Mission mode reports the level number and endless mode reports "-1". NS mode reports the
		// negated room id plus one, so RoomId 2 gives "-3". Any other mode gives an empty string.
		if (SceneManager.GetManager.currentSelectMode == MissionType.MISSION_TYPE) { //闯关模式
			return TSingleton<LevelManager>.Instance.Level.ToString ();
		}
		if (SceneManager.GetManager.currentSelectMode == MissionType.ENDLESS_TYPE) { //gotoEndless固定值
			return "-1";
		}
		if (SceneManager.GetManager.currentSelectMode == MissionType.NS_TYPE) {
			return "-" + (TSingleton<PVPManager>.Instance.RoomId+1).ToString ();
		}
		return string.Empty;
	}
	
	string HeroID(int kind, int itemId, int itemLevel) {
		// The "Avatar" and "Pet" record counts hold the current card id and pet id. Pet id 0 means
		// no pet, with level 0.
		int cardId = PropRecord.getPropCount ("Avatar");
		int avatarLevel = PropRecord.getRoleLevel (cardId);
		int petId = PropRecord.getPropCount ("Pet");
		int petLevel = petId==0?0:PropRecord.getPetLevel (petId);
		// The mode value plus one, or 0 when there is no GamePlayer. Example: kind 1, item 0,
		// level 0, avatar level 3, pet level 0 and mode value 1 give "1_0_0_3_0_2".
		int gameMode = (int)SceneManager.GetManager.currentSelectMode + 1;
		if (GamePlayer.Instance == null) {
			gameMode = 0;
		}
		return kind + "_" + itemId + "_" + itemLevel + "_" + avatarLevel + "_" + petLevel +"_" + gameMode;
	}
	
	string DieHeroID() {
		int cardId = PropRecord.getPropCount ("Avatar");
		int avatarLevel = PropRecord.getRoleLevel (cardId);
		int petId = PropRecord.getPropCount ("Pet");
		int petLevel = petId==0?0:PropRecord.getPetLevel (petId);
		// One SetFirstEnter key per mode. The field is 1 when the call returns true.
		int isFirstMatch = PropRecord.SetFirstEnter ("_fight" + SceneManager.GetManager.currentSelectMode.ToString ())?1:0;
		return cardId + "_" + avatarLevel + "_" + petId + "_" + petLevel + "_" + petLevel + "_" + isFirstMatch;
	}
	
	public void sendDieLog (int result)
	{
		int logid = 1;

		if (!checkConditions (logid)) {
			return ;
		}
		
		int star = 0;
		// The star count is read only in mission mode. Other modes report 0.
		if (SceneManager.GetManager.currentSelectMode == MissionType.MISSION_TYPE) {
			star = PropRecord.getLevelStar(TSingleton<LevelManager>.Instance.Level);
		}
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add ("logid", logid);
		dict.Add ("score", InGamePanel.Instance.allMark);
		dict.Add ("distance", GamePlayer.Instance.TrackDistance);
		dict.Add ("deadRoadName", RoadName ());
		dict.Add ("revieveCount", GamePlayer.Instance.reliveCount);
		// Cost list and diamond delta are measured from GameCenterItemManager's last
		// InitItemCostDict.
		dict.Add ("itemCosts", GameCenterItemManager.Instance.GetCostItemsList ());
		dict.Add ("diamondNum", GameCenterItemManager.Instance.GetCostDiamond ());
		dict.Add ("result", result);
		dict.Add ("items", GameCenterItemManager.Instance.GetHaveItemsList ());
		dict.Add ("gameStar", star);
		dict.Add ("coinCollection", GameController.Instance.NormalGoldCollectCount);
		dict.Add ("gameTime", GamePlayer.Instance.TimeSinceGameStart);
		dict.Add ("path", (int)UIPath ());
		dict.Add ("HeroID", DieHeroID ());
		
		string logStr = Util.CreateLog (dict);
		GameCenterSDK.Instance.SendLOG (logStr);
	}
	
	public void sendCurrencyCostLog(int kind, int map_id, string tag, int cost_type, int cost_count)
	{
		int logid = 2;

		if (!checkConditions (logid)) {
			return ;
		}
				
		GameCenterItem curItem = GameCenterItemManager.Instance.GetItemByMapId(map_id, tag);
		
		// An unknown map id with a tag other than "task" sends nothing.
		if (curItem == null) return;
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("logid", logid);
		dict.Add("itemId", curItem.itemId);
		// Reports distance 0 when there is no GamePlayer, such as outside a run.
		dict.Add("distance", GamePlayer.Instance != null ? GamePlayer.Instance.TrackDistance : 0f);
		dict.Add("cardNum", cost_type);
		dict.Add("diamondNum", cost_count);
		dict.Add ("path", (int)UIPath ());
		dict.Add ("HeroID", HeroID (kind, curItem.itemId, curItem.Level));
		
		string logStr = Util.CreateLog (dict);
		GameCenterSDK.Instance.SendLOG (logStr);
		
		// The lt_cost event goes out only after the game-center log passed its checks. Its format
		// is "itemId_costType_costCount".
		AGSDKApi.Instance.reportEvent ("lt_cost", curItem.itemId + "_" + cost_type + "_" + cost_count, true);
	}
	
	public void sendPaymentLog(int chargeId, bool isSucess)
	{
		// Success and failure use separate log ids, so each has its own flag.
		int logid = isSucess?3:4;

		if (!checkConditions (logid)) {
			return ;
		}
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("logid", logid);
		dict.Add("chargeId", chargeId);
		// PayConfig.Price throws for a charge id that is not in its table.
		dict.Add("money", PayConfig.Instance.Price(chargeId));
		dict.Add("level", TSingleton<LevelManager>.Instance.Level);
		dict.Add ("path", (int)UIPath ());
		dict.Add ("HeroID", HeroID (1, 0, 0));
		
		string logStr = Util.CreateLog (dict);
		GameCenterSDK.Instance.SendLOG (logStr);
		
		if (isSucess) { 
			// The lt_pay event is reported only for successful payments.
			AGSDKApi.Instance.reportEvent ("lt_pay", chargeId.ToString (), true);
		}
	}
	
	/// <summary>
	/// 发送互动分享,广告推广点击log
	/// </summary>
	/// <param name="type">Type.</param>
	public void sendActionLog(int type)
	{
		int logid = 6;

		if (!checkConditions (logid)) {
			return ;
		}
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("logid", logid);
		
		string logStr = Util.CreateLog (dict);
		GameCenterSDK.Instance.SendLOG (logStr);
	}
	
	public void sendFirstLog (GameLogUIPath path) {
		int logid = 7;
		if (!checkConditions (logid)) {
			return ;
		}
		// One SetFirstEnter key per path number. param is 1 when the call returns true.
		int isFirst = PropRecord.SetFirstEnter ("_ui" + ((int)path).ToString())?1:0;
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("logid", logid);
		dict.Add("page", 107);
		dict.Add("id", (int)path);
		dict.Add("param", isFirst);
		string logStr = Util.CreateLog (dict);
		GameCenterSDK.Instance.SendLOG (logStr);
	}
}
