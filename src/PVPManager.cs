/*
 * Keeps one PvP race session in a singleton: the roster of P2PPlayer records and the RoleAI
 * avatars racing for them, both keyed by user id, plus the map, its length and the mode flags.
 * PvPNetwork drives the flow: a server status check, then a roster of computer rivals padded to
 * three plus the local user, which PVPResponce installs after resetting flags and clearing both
 * dictionaries. Init must run after that to spawn one avatar per non-local player. Progress
 * arrives through UpdateDistance and UpdateData, and the rank response merges server ranks with
 * unranked players for the reward panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SelriRex;
using Assets.Scripts.Record;
using Assets.Scripts.Config;

internal class PVPManager : TSingleton<PVPManager>
{
    /// <summary>
    /// Cleared together with isStopMoveCamera by PVPResponce at the start of each match.
    /// </summary>
    public bool isPvPFinish = false;

    public bool isStopMoveCamera = false;

    // room id
    protected int roomId = 1;

    /// <summary>
    /// Backs PvPMode; PVPResponce sets it, and Init does nothing while it is false.
    /// </summary>
    protected bool isPVPMode = false;

    /// <summary>
    /// Computer and AIInfo both skip the P2P ready round trip and get ComputerAI avatars; any other
    /// mode uses the P2P ready request and TruePersonAI.
    /// </summary>
    protected PVPAIMode aimode = PVPAIMode.Computer;

    /// <summary>
    /// PvPNetwork handlers reach each other through this field on the singleton, e.g. the
    /// invalid-login path and the computer roster's connect response.
    /// </summary>
    public PvPNetwork network = new PvPNetwork();

    // key: user id
    public Dictionary<ulong, P2PPlayer> playerDic = new Dictionary<ulong, P2PPlayer>();

    // key: user id
    public Dictionary<ulong, RoleAI> Players = new Dictionary<ulong, RoleAI>();

    public bool PvPMode
    {
        set {
            isPVPMode = value;
        }
        get {
            return isPVPMode;
        }
    }

    /// <summary>
    /// about pvp room setting.
    /// </summary>
    public int RoomId
    {
        set
        {
            roomId = value;
        }
        get
        {
            return roomId;
        }
    }

    public PVPAIMode AIMode
    {
        set
        {
            aimode = value;
        }
        get
        {
            return aimode;
        }
    }

    /// <summary>
    /// Default map, also the fallback when MapId is given an id that is not in the PVP list.
    /// </summary>
    int mapId = 7001;

    /// <summary>
    /// The setter accepts only ids found in the PVP environment's difficulty list and otherwise
    /// falls back to 7001; either way MapDistance becomes the map's block count times 4, the same
    /// block width getCurrentTrackBlock in RoleAI divides by. Example: a map of 500 blocks gives
    /// 2000.
    /// </summary>
    public int MapId
    {
        set {

            var mapIdIsExist = false;
            var difficulty = TSingleton<TrackBlockManager>.Instance.GetDifficultyWithEnvironmenStyle(EnvironmentDefine.EnvironmentStyle.PVP);
            for (int i = 0; i < difficulty.Count; i++)
            {
                if (difficulty[i] == value)
                {
                    mapIdIsExist = true;
                }
            }

            if (!mapIdIsExist)
            {
                mapId = 7001;
                MapDistance = TSingleton<TrackBlockManager>.Instance.GetTrackBlockInDifficulty(mapId).Count * 4;
                return;
            }

            mapId = value;
            MapDistance = TSingleton<TrackBlockManager>.Instance.GetTrackBlockInDifficulty(mapId).Count * 4;
        }
        get
        {
            return mapId;
        }
    }

    /// <summary>
    /// Track length in world units; stays 2060 until MapId is first assigned.
    /// </summary>
    public int MapDistance = 2060;

    /// <summary>
    /// Holds the server's start value as text; stays "0|0" unless a computer roster with status 1
    /// sets it.
    /// </summary>
    public string StartFlyRate = "0|0";

    /// <summary>
    /// Returns null for an unknown uid because TryGetValue leaves the out value at its default.
    /// </summary>
    public P2PPlayer GetPlayer(ulong uid)
    {
        P2PPlayer p = null;
        playerDic.TryGetValue(uid, out p);
        return p;
    }

    /// <summary>
    /// Returns a fresh list, so the reward response can remove entries from it without touching
    /// playerDic.
    /// </summary>
    public List<P2PPlayer> GetPlayerList()
    {
        List<P2PPlayer> playerList = new List<P2PPlayer>();
        playerList.AddRange(playerDic.Values);
        return playerList;
    }

    /// <summary>
    /// Maps an avatar back to its uid by a linear scan of Players; an avatar that was never
    /// registered is ignored.
    /// </summary>
    public void UpdateDistance(RoleAI ai, float duration, float distance, bool isFinsh)
    {
        foreach (var item in Players)
        {
            if (item.Value == ai)
            {
                UpdateDistance(item.Key, duration, distance, isFinsh);
                break;
            }
        }
    }

    /// <summary>
    /// Installs a new roster: clearing Players drops the avatars of the previous match, so Init has
    /// to run again. A list with a repeated UID makes Dictionary.Add throw part way through. The
    /// panel is refreshed only when it exists.
    /// </summary>
    public void PVPResponce(List<P2PPlayer> list)
    {
        isStopMoveCamera = false;
        isPvPFinish = false;
        isPVPMode = true;
        playerDic.Clear();
        Players.Clear();
        foreach (var p in list)
        {
            playerDic.Add(p.UID, p);
        }

        if (PvPPanel.Instance != null)
        {
            PvPPanel.Instance.UpdatePanel(list);
        }
    }

    /// <summary>
    /// Unknown uids are ignored.
    /// </summary>
    public	void AddOfflineUser(ulong uid)
    {
        P2PPlayer p = GetPlayer(uid);
        if (p != null)
        {
            p.Offline = true;
        }
    }
    
    /// <summary>
    /// An unknown uid is logged as an error rather than thrown.
    /// </summary>
    public void UpdateDistance(ulong uid, float duration, float distance, bool isFinish)
    {
        P2PPlayer p = GetPlayer(uid);
        if (p != null)
        {
            p.FinshTime = duration;
            p.Distance = distance;
            p.IsFinish = isFinish;
        }
        else
        {
            Log.Error("can't find player, uid = {0}", uid);
        }
    }

    /// <summary>
    /// Records progress with finish time 0 and counts result 1 as finished, then forwards the raw
    /// values to that uid's avatar; the local user has none, since Init skips it.
    /// </summary>
    public void UpdateData(PVPTransDataNotify val)
    {
        UpdateDistance(val.uin, 0f, val.miles, val.result == 1);
        foreach (var item in Players)
        {
            if (item.Key == val.uin && item.Value != null)
            {
                item.Value.UpdataRoleData(val.result, val.pos,val.miles, val.actionlist, val.speed);
            }
        }
    }

    /// <summary>
    /// Does nothing outside PvP mode. For each other player it clones the Roletest prefab at the
    /// local player's position shifted along x, builds the AI through RoleAIConfig and attaches a
    /// character mesh. Running it twice without PVPResponce in between would add duplicate keys to
    /// Players and throw.
    /// </summary>
    public void Init()
    {
        if (!isPVPMode)
        {
            return;
        }

        GameObject role = Resources.Load("Prefab/Character/Roletest") as GameObject;
        int index = 0;
        foreach (var item in playerDic) {

            // The local user is skipped, and index counts only spawned avatars, so offsets run 0,
            // 1, 2.5, ... in order.
            if (item.Key == GameCenterSDK.Instance.UserID)
            {
                continue;
            }

            var val = item.Value;

            GameObject go = GameObject.Instantiate(role) as GameObject;
            Vector3 pos = GamePlayer.Instance.transform.position;
            pos.x += GetPosition(index);
            go.transform.position = pos;
            CharacterConfig character = ConfigManager.GetCharacterConfig((int)item.Value.AvatarID);
            // convert to character type
            PrefabManager.CharacterType type = PrefabManager.CharacterType.Adou;
            // Picks the character type whose enum name equals the config's avatarid; with no match
            // the type stays Adou.
            foreach (PrefabManager.CharacterType t in Enum.GetValues(typeof(PrefabManager.CharacterType)))
            {
                string tstr = Enum.GetName(typeof(PrefabManager.CharacterType), t);
                if (tstr == character.avatarid)
                {
                    type = t;
                    break;
                }
            }
            GameObject mesh = GameObject.Instantiate(TSingleton<PrefabManager>.Instance.GetCharacterPrefab(type)) as GameObject;

            RoleAIConfig config = go.GetComponent<RoleAIConfig>();
            RoleAI ai = config.CreateRoleAI();
            ai.SetRate(val.ErrorRate, val.UsePropRate);

            mesh.transform.parent = ai.mesh.transform;
            mesh.transform.localPosition = Vector3.zero;
            // Puts the mesh on the avatar's own layer so it is treated like the rest of the
            // avatar.
            CoreUtility.setGameObject_layer(mesh.transform, ai.gameObject.layer);
            mesh.transform.localRotation = Quaternion.Euler(0, 90, 0);
            // RoleAI.Start finds its Animation through mesh.Find("GO"), so this name must not
            // change.
            mesh.name = "GO";
            Players.Add(item.Key, ai);
            index++;
        }
    }

    /// <summary>
    /// Lateral offsets for the first four avatars: index 0 gives 0, 1 gives 1, 2 gives 2.5, 3 gives
    /// 3.5; any later index gets -1.
    /// </summary>
    private float GetPosition(int index)
    {
        switch (index)
        {
            case 0:
               return 0;
            case 1:
                return 1;
            case 2:
                return 2.5f;
            case 3:
                return 3.5f;
            default:
                return -1;
        }
    }
}

/// <summary>
/// Request and response handlers for the match flow; results are written into the PVPManager
/// singleton and shown on panels.
/// </summary>
internal class PvPNetwork
{
    /// <summary>
    /// Checks run in order: no internet shows a dialog and stops, an invalid login is routed
    /// through the status response with its error text, and only then is the waiting panel shown
    /// and the HTTP status check sent.
    /// </summary>
    public void OnPVPCheckServerStatusRequest()
    {
        if (!PaymentSDK.Instance.IsHaveInternet)
        {
            NotifyPanel.Instance.ShowDialog(LocalTextController.GetLocalString("Net_Error"));
            return;
        }

        if (GameCenterSDK.Instance.IsInvalidLogin())
        {
            TSingleton<PVPManager>.Instance.network.OnPVPCheckServerStatusResponse(LocalTextController.GetLocalString("Net_InvalidLogin"));
            return;
        }

        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel);
        HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.CheckPVPServerStatus, null, P2PMgr.Instance.CheckServerStatusResponse);
    }

    /// <summary>
    /// Any non-empty string counts as an error and is shown; only an empty string continues to the
    /// energy tween.
    /// </summary>
    public void OnPVPCheckServerStatusResponse(string strErrorNotice)
    {
        if (strErrorNotice != string.Empty)
        {
            NotifyPanel.Instance.ShowDialog(strErrorNotice);
            return;
        }
            
        PropsStorePanel.Instance.playEnergyTween();
    }

    /// <summary>
    /// Reads server rivals only when status is "1", taking the map and start values too. Fields go
    /// through int.Parse and ulong.Parse, so a missing or malformed value throws. The list is then
    /// padded to three rivals and the local user added last, so e.g. one server rival yields two
    /// generated ones with uids 355408 and 355409 and four entries in all.
    /// </summary>
    public void OnGetComputerResponse(string jsonResp)
    {
        List<P2PPlayer> list = new List<P2PPlayer>();
        //{"data":[{"uid":"123456","nickname":"电脑","role":"1","level":"30","death":"30","prop":30}]}
        LitJson.JsonData dataArray = LitJson.JsonMapper.ToObject(jsonResp);      

        if (dataArray["status"].ToString() == "1")
        {
            LitJson.JsonData data = dataArray["data"];
            for (int i = 0; i < data.Count; i++)
            {
                LitJson.JsonData map = data[i];
                string str = map.ToString();

                ulong uid = ulong.Parse(map["uid"].ToString());
                P2PPlayer p = new P2PPlayer(uid, 0, 0);
                // Nicknames arrive URL-escaped.
                p.NickName = WWW.UnEscapeURL(map["nickname"].ToString());
                p.AvatarID = int.Parse(map["role"].ToString());
                p.RoleLevel = int.Parse(map["level"].ToString());
                p.ErrorRate = int.Parse(map["death"].ToString());
                p.UsePropRate = int.Parse(map["prop"].ToString());                               
                list.Add(p);
            }

            // Goes through the MapId setter, so an unknown map falls back to 7001.
            TSingleton<PVPManager>.Instance.MapId = int.Parse(dataArray["map"].ToString());
            TSingleton<PVPManager>.Instance.StartFlyRate = dataArray["start"].ToString();
        }

        // 如果没有3个电脑则补齐
        int fullSize = 3 - list.Count;
        // With more than three server rivals fullSize is negative; the uint and int compare as
        // long, so no padding happens. Example: four rivals give fullSize -1 and the loop never
        // runs.
        for (uint i = 0; i < fullSize; i++)
        {
            P2PPlayer p = new P2PPlayer(355408u + i, 0, 0);
            p.NickName = Util.RandomNickName();;
            p.AvatarID = ConfigManager.GetRandomCharacter();
            p.RoleLevel = UnityEngine.Random.Range(1, 50);
            p.ErrorRate = UnityEngine.Random.Range(10, 30);
            p.UsePropRate = UnityEngine.Random.Range(10, 30);
            list.Add(p);
        }

        // add yourself.
        P2PPlayer p2 = new P2PPlayer(GameCenterSDK.Instance.UserID, 0, 0);
        p2.NickName = PropRecord.GetString("NickName", string.Empty);
        p2.AvatarID = PropRecord.getPropCount("Avatar");
            p2.RoleLevel = PropRecord.getRoleLevel(p2.AvatarID);
        list.Add(p2);

        // The list always holds at least the local user here, so the match-failed branch is not
        // reached from this path.
        TSingleton<PVPManager>.Instance.network.OnPVPConnectResponse(list);
    }

    public void OnPVPConnectRequest()
    {
        P2PMgr.Instance.Connect();
    }

    /// <summary>
    /// A null or empty roster shows the match-failed dialog instead.
    /// </summary>
    public void OnPVPConnectResponse(List<P2PPlayer> playerList)
    {
        if (playerList != null && playerList.Count > 0)
        {
            TSingleton<PVPManager>.Instance.PVPResponce(playerList);
        }
        else
        {
            ShowMatchFailedNotice();
        }
    }

    /// <summary>
    /// The dialog's confirm retries the connection and its cancel leaves PvP.
    /// </summary>
    public void ShowMatchFailedNotice()
    {
        PanelManager.Instance.ShowPanel<NotifyPanel>(PanelType.NotifyPanel,true);
        string sMatchFailed = LocalTextController.GetLocalString("PVP_NoMatch_Notice");
        NotifyPanel.Instance.ShowDialog(sMatchFailed, true, OnPVPConnectRequest, OnClosePVP);
    }

    public void OnClosePVP()
    {
        PanelManager.Instance.ShowPanel<MainMenuPanel>(PanelType.MainMenuPanel,true);        
        PanelManager.Instance.ShowPanel<PvPPanel>(PanelType.PvPPanel);        
        // Adds one to the stored Energy count.
        PropRecord.addPropCount("Energy", 1);
    }    

    //同步数据
    public void OnPvPSyncDataRequest(int result, int distance, List<ActionItem> actionList, float speed)
    {
        // Each value is cast to uint, dropping fractions; e.g. a speed of 12.7 is sent as 12, and
        // the x position is truncated the same way.
        P2PActionRequest req = new P2PActionRequest((uint)result, (uint)(GamePlayer.Instance.transform.position.x), (uint)distance, (uint)speed, actionList);
        P2PMgr.Instance.Send(req);
    }

    //发送结束信息
    public void OnPVPRewardNotifyRequest(float duration, int dis)
    {        
        // Marks the local user finished in the roster first, so the fallback ranking in the
        // response has its time and distance even if the server omits it.
        TSingleton<PVPManager>.Instance.UpdateDistance(GameCenterSDK.Instance.UserID,duration, dis, true);
        QueryPvPRankData data = new QueryPvPRankData(duration,dis, P2PMgr.Instance.token_zallenor);      
        HttpMsgMgr.Instance.SendRequest(HttpMsgMgr.RequestType.GetPVPRankData, data, OnPVPRewardNotifyResponse);

    }

    /// <summary>
    /// Builds the final ranking: server ranks come first, read from keys "1", "2", ... in order,
    /// then every roster player the server did not rank. A parse error is logged and keeps the
    /// ranks read so far. Then the reward panel is shown and the P2P link closed.
    /// </summary>
    void OnPVPRewardNotifyResponse(string jsonResp)
    {
        List<P2PReward> list = new List<P2PReward>();       

        // An empty response skips parsing, leaving every player to the fallback ranking.
        if (!string.Empty.Equals(jsonResp))
        {
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(jsonResp);
            try
            {
                if (jd != null)
                {
                    int status = int.Parse(jd["status"].ToString());

                    if (status == 1)
                    {
                        LitJson.JsonData ranks = jd["ranks"];

                        for (int i = 0; i < ranks.Count; i++)
                        {
                            LitJson.JsonData item = ranks[(i + 1).ToString()];
                            P2PReward reward = new P2PReward();
                            reward.uid = ulong.Parse(item["uid"].ToString());
                            reward.rank = i + 1;
                            reward.time = float.Parse(item["time"].ToString());
                            reward.distance = int.Parse(item["length"].ToString());
                            list.Add(reward);
                        }
                    }		
                }
            }
            catch (Exception e)
            {
                Log.Warning(e.ToString());
            }
        }

        List<P2PPlayer> noTicketPlayerList = TSingleton<PVPManager>.Instance.GetPlayerList();

        // Walks backwards so RemoveAt does not shift entries not yet visited.
        for(int i = noTicketPlayerList.Count - 1; i >= 0 ; i--)
        {
            foreach (P2PReward reward in list)
            {
                if(noTicketPlayerList[i].UID == reward.uid)
                {
                    noTicketPlayerList.RemoveAt(i);
                    break;
                }
            }
        }

        // Orders unranked players by P2PPlayer's own comparison.
        noTicketPlayerList.Sort();

        foreach (P2PPlayer player in noTicketPlayerList)
        {
            P2PReward reward = new P2PReward();
            reward.uid = player.UID;
            // Ranks follow on from the list's growing count; e.g. two server ranks and two
            // unranked players give ranks 3 and 4.
            reward.rank = list.Count + 1;
            // Players who have not finished get the local race duration as their time.
            reward.time = player.IsFinish ? player.FinshTime : GamePlayer.Instance.PVPDuration;
            reward.distance = player.Distance;
            list.Add(reward);
        }

        PanelManager.Instance.ShowPanel<InGamePanel>(PanelType.InGamePanel);
        PanelManager.Instance.ShowPanel<PvPRewardPanel>(PanelType.PvPRewardPanel,true);
        PvPRewardPanel.Instance.UpdateData(list);
        P2PMgr.Instance.Disconnnect();
    }

    public void OnPVPReadyRequest()
    {
        // Computer matches (and computer rivals the server named) need no round trip and are
        // treated as ready immediately.
        if (TSingleton<PVPManager>.Instance.AIMode == PVPAIMode.Computer || TSingleton<PVPManager>.Instance.AIMode == PVPAIMode.AIInfo)
        {
            OnPVPReadyResponse(true);
        }
        else
        {
            P2PMgr.Instance.Send(new P2PReadyRequest());
        }
    }

    /// <summary>
    /// A failed ready is ignored silently. On success the cost of the room for RoomId is charged
    /// when a config exists, then the local run and the in-game roles start.
    /// </summary>
    public void OnPVPReadyResponse(bool isSuccess)
    {
        if (!isSuccess)
        {
            return;
        }

        RoomConfig roomconfig = ConfigManager.GetRoomConfig(TSingleton<PVPManager>.Instance.RoomId);
        if (roomconfig != null)
        {
            PropRecord.COST(roomconfig.cost_type, roomconfig.cost_count);
        }
        GamePlayer.Instance.PVPReady();
        InGamePanel.Instance.InitPVPRole();
    }


    public void OnPVPOfflineResponse(ulong uid)
    {
        TSingleton<PVPManager>.Instance.AddOfflineUser(uid);
    }
}
