/*
 * Runs the PvP matchmaking connection. Connect opens the socket and starts a 90 s match timeout. A
 * redirect reply moves the socket and sends LTLoginRequest with the token stored by
 * CheckServerStatusResponse. Login success sends MatchRequest, and MatchResponse fills playerList
 * and queries each other player over HTTP. QueryPlayerInfoResponse reports the finished list
 * through PVPManager's network. A timeout or a failed match reports null. Response types are
 * registered in Awake.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;
using SelriRex;

public class P2PMgr : MonoBehaviour

{
    /// <summary>
    /// Set by the first Awake only; a later instance returns early and registers nothing.
    /// </summary>
    public static P2PMgr Instance;

    private string serverAddress = "match-server.example";

    SocketConnector connector = null;

    public string token_zallenor;

    public List<P2PPlayer> playerList = new List<P2PPlayer>();
    public int curResponseIndex = 0;

    /// <summary>
    /// -1 means no match is in progress; a positive value is the Time.time when matching started.
    /// </summary>
    private float start_match_time = -1f;
    public bool IsInMatch 
    {
        get { return start_match_time > 0f; }
        set { start_match_time = value ? Time.time : -1f; }
    }
    private static float match_timeout = 90f;

    void Awake()
    {
        if (Instance != null)
            return;

        MessageDispatcher.Instance.RegisterHandler(OnMessageReceived);

        gameObject.AddComponent<SocketConnector>();

        // Maps each incoming (protocol, message id) pair to its response type. P2P actions arrive
        // under MSG_REQ_P2P_ACTION, the same id they are sent with.
        ProtoManager.Instance.AddProtocol<ServerRedirResponse>(NetProtocols.Protocol_Redir, 0);
        ProtoManager.Instance.AddProtocol<LTLoginResponse>(NetProtocols.Protocol_CommMsg, NetProtocols.MSG_REP_LOGIN);
        ProtoManager.Instance.AddProtocol<MatchResponse>(NetProtocols.Protocol_CommMsg, NetProtocols.MSG_RSP_P2P_MATCH);
        ProtoManager.Instance.AddProtocol<P2PReadyResponse>(NetProtocols.Protocol_CommMsg, NetProtocols.MSG_RSP_P2P_READY);
        ProtoManager.Instance.AddProtocol<OfflineResponse>(NetProtocols.Protocol_CommMsg, NetProtocols.MSG_RSP_P2P_OFF);
        ProtoManager.Instance.AddProtocol<P2PActionResponse>(NetProtocols.Protocol_P2P, NetProtocols.MSG_REQ_P2P_ACTION);

        DontDestroyOnLoad(this);
        Instance = this;
    }

    public void Connect()
    {
        // Any earlier connection is closed first, so calling Connect again doesn't leave two
        // sockets open.
        Disconnnect();
        connector = gameObject.GetComponent<SocketConnector>();

        NetSocket socket = new NetSocket(serverAddress, 60000, null);

        connector.BindSocket(socket);
        connector.UsingAsync = true;
        connector.Connect();
        // Starts the match timeout that FixedUpdate checks.
        IsInMatch = true;
    }

    public void Disconnnect()
    {
        if (connector)
        {
            connector.Disconnect();
            connector = null;
        }
    }

    void FixedUpdate()
    {
        // If MatchResponse hasn't cleared IsInMatch within 90 s, matching is dropped and null is
        // reported as a failed connection.
        if (IsInMatch && Time.time > start_match_time + match_timeout)
        {
            IsInMatch = false;
            TSingleton<PVPManager>.Instance.network.OnPVPConnectResponse(null);
        }
    }

    /// <summary>
    /// Expects JSON with "status" and "fight"; when both are "1", it stores the token later used by
    /// LTLoginRequest and the AI mode from "model". Otherwise the reply's "msg", or a fixed message
    /// for an empty reply, is passed on. An empty msg means success.
    /// </summary>
    public void CheckServerStatusResponse(string jsonResp)
    {
        string msg = string.Empty;
        if (jsonResp != string.Empty)
        {
            JsonData json = JsonMapper.ToObject(jsonResp);
            if ("1" == json["status"].ToString()
                && "1" == json["fight"].ToString())
            {
                token_zallenor = json["token"].ToString();
                int pvpMode = int.Parse(json["model"].ToString());
                TSingleton<PVPManager>.Instance.AIMode = (PVPAIMode)pvpMode;
            }
            else
                msg = json["msg"].ToString();
        }
        else
            msg = "服务器账号验证失败，请检查网络";
        
        TSingleton<PVPManager>.Instance.network.OnPVPCheckServerStatusResponse(msg);
    }

    public void QueryPlayerInfoResponse(string jsonResp)
    {
        // Counted before parsing, so empty or failed replies still count toward completion.
        curResponseIndex++;
        if (jsonResp != string.Empty)
        {
            JsonData json = JsonMapper.ToObject(jsonResp);
            if (null != json && "1" == json["status"].ToString())
            {
                ulong uid = ulong.Parse(json["uid"].ToString());
                foreach (P2PPlayer player in playerList)
                {
                    if (player.UID == uid)
                    {
                        player.NickName = WWW.UnEscapeURL(json["name"].ToString());
                        player.AvatarID = int.Parse(json["role"].ToString());
                        player.RoleLevel = int.Parse(json["level"].ToString());
                        // Each matching reply overwrites MapId, so the last one processed decides
                        // it.
                        TSingleton<PVPManager>.Instance.MapId = int.Parse(json["map"].ToString());
                    }
                }
            }
        }
        // MatchResponse queries every player except the local one, so Count - 1 replies means all
        // have arrived. For example, with 4 players the list is reported after the third reply.
        if (curResponseIndex == playerList.Count - 1)
        {
            TSingleton<PVPManager>.Instance.network.OnPVPConnectResponse(playerList);
        }
    }

    public bool IsConnected()
    {
        if (null == connector)
            return false;

        return connector.IsConnected();
    }

    public void ConnectDone(SocketConnector connector, object userdata)
    {
        if (!connector.IsConnected())
        {
            Log.Error("conntection failed");
        }
    }

    public void Send(Request req)
    {
        req.Send(connector);
    }

    public void OnMessageReceived(Message message)
    {
        // Redirect: the socket moves to the host and port in the reply, this time synchronously,
        // and login is sent right after Connect returns.
        if (message.GetProtocol() == NetProtocols.Protocol_Redir)
        {
            ServerRedirResponse res = (ServerRedirResponse)message.GetMessageData();

            connector.Disconnect();

            connector.BindSocket(new NetSocket(res.GetRedirHost(), res.GetRedirPort(), null));
            connector.UsingAsync = false;
            connector.Connect();

            new LTLoginRequest(GameCenterSDK.Instance.UserID, token_zallenor).Send(connector);
        }
        else if (message.GetProtocol() == NetProtocols.Protocol_CommMsg)
        {
            // Common messages are only logged here; each response type's Deserialize does the
            // actual work.
            Response res = (Response)message.GetMessageData();

            Log.Error("messageId = {0}", res.mMessageId);
        }
        else if (message.GetProtocol() == NetProtocols.Protocol_P2P)
        {
        }
    }
}
