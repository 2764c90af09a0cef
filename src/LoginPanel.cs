/*
 * Login screen. Awake finds the account and password inputs by child name, and ShowPanel fills
 * them from PlayerPrefs. OnLogin rejects a blank account, opens the waiting panel and picks server
 * hosts for editor or device. Visitor login and the register jump are the other exits from this
 * screen.
 */
using UnityEngine;

using Assets.Scripts.Config;
/// <summary>
/// 登录界面
/// </summary>
public class LoginPanel : PanelBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static LoginPanel Instance = null;

    public bool IsNeedLogin = false; //是否需要登录

    protected GameObject LoginName;
    protected GameObject Password;

    string IntranetHost = "203.0.113.10"; //内网IP
    string OutnetHost = "203.0.113.10";  //外网IP
    string GameServerHost = "203.0.113.10";
    public int GameServerPort = 8624;
    string AccountServerHost = "203.0.113.10";
    public int AccountServerPort = 8081;

    //启动游戏账号登陆
    [HideInInspector]
    public string account = "tester";
    [HideInInspector]
    public string password = "<password>";
    [HideInInspector]
    public int uin = 99;
    #region MonoBehaviours

    public override void Awake()
    {
        base.Awake();
        Instance = this;
        // ShowPanel and OnLogin use both objects without null checks, so children named "Account"
        // and "Password" must exist.
        LoginName = CoreUtility.findGameObject(gameObject, "Account");
        Password = CoreUtility.findGameObject(gameObject, "Password");
    }

    void Start()
    {

    }

    void Update()
    {

    }
    #endregion

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible)
        {
            // Reads the saved PlayerPrefs values "account" and "psd". With nothing saved, the
            // account gets a fixed default and the password stays empty.
            LoginName.GetComponent<UIInput>().label.text = PlayerPrefs.GetString("account", "PlayerTest002");
            Password.GetComponent<UIInput>().label.text = PlayerPrefs.GetString("psd", string.Empty);
        }
        return result;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Instance = null;
    }
    /// <summary>
    /// //登陆
    /// </summary>
    public void OnLogin()
    {

        // The account is trimmed first, so whitespace alone counts as empty. It then shows a
        // notice and returns before the waiting panel appears.
        if (string.IsNullOrEmpty(LoginName.GetComponent<UIInput>().label.text.Trim()))
        {
            NotifyPanel.Instance.ShowDialog(LocalTextController.GetLocalString("UI_login_account_empty_notice"), false, null, null);
            return;
        }
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, true, false, -1, false);

        string acc = LoginName.GetComponent<UIInput>().label.text;
        string psd = Password.GetComponent<UIInput>().label.text;

        // The editor uses the intranet host and a device build uses the outnet host, for both the
        // account and game servers. The account port is 8081 in both cases.
        if (Application.isEditor)
        {
            AccountServerHost = IntranetHost;
            GameServerHost = IntranetHost;
            AccountServerPort = 8081;
        }
        else
        {
            AccountServerHost = OutnetHost;
            GameServerHost = OutnetHost;
            AccountServerPort = 8081;
        }
    }

    public void OnVisitorLogin()
    {
        PanelManager.Instance.ShowPanel<LoginPanel>(PanelType.LoginPanel, false, false, -1, false);
        // Sets the login mode to Visitor before activating the in-game handler.
        SceneManager.GetManager.currentLoginMode = LoginMode.Visitor;
        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.IngameHandler);
    }
    /// <summary>
    /// 注册跳转
    /// </summary>
    public void OnRegister()
    {
        // Creates the register panel the first time and reactivates the existing one later. Either
        // way, this panel is then deactivated.
        if (RegisterPanel.Instance == null)
        {
            RegisterPanel.CreateRegisterPanel();
        }
        else
        {
            RegisterPanel.Instance.gameObject.SetActive(true);
        }
        gameObject.SetActive(false);
    }
}
