/*
 * Login screen handler. Each button handler records the chosen Platform. The visitor handler then
 * opens the login panel; the platform handlers show a delayed waiting panel, and the QQ and WeiXin
 * handlers also start a login through AndroidBridge. Instance points to the most recently awakened
 * copy.
 */
using UnityEngine;
using Assets.Scripts.Config;

public class PlatformLogin : MonoBehaviour
{

    public GameObject QQBtn;

    public GameObject WXBtn;

    public GameObject SYHDBtn;

    public static PlatformLogin Instance = null;

    [HideInInspector]
    public Platform platform;

    void Awake()
    {
        // At start the QQ button is hidden and the SYHD button is shown; WXBtn keeps its scene
        // state.
        Instance = this;
        QQBtn.SetActive(false);
        SYHDBtn.SetActive(true);
    }

    public void OnVistor()
    {
        // Visitor login switches straight to the in-game handler without any platform call.
        platform = Platform.Platform_None;
        //处理游客登陆事件
        PanelManager.Instance.ShowPanel<LoginPanel>(PanelType.LoginPanel);
        SceneManager.GetManager.currentLoginMode = LoginMode.Visitor;
        HandlerManager.Instance.SetHandlerActive(BaseHandler.HandlerType.IngameHandler);
    }

    public void OnLoginQQ()
    {
        platform = Platform.Platform_QQ;
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, isDelay: true);
        // AndroidBridge.Init must already have run, because the bridge calls its cached activity
        // directly.
        AndroidBridge.OnLoginQQ();
    }

    public void OnLoginSYHD()
    {
        platform = Platform.Platform_SYHD;
        PanelManager.Instance.ShowPanel<WaitingPanel>(PanelType.WaitingPanel, isDelay: true);
    }

    public void OnLoginWeiXin()
    {
        platform = Platform.Platform_WeiXin;
        PanelManager.Instance.ShowPanel<WaitingPanel> (PanelType.WaitingPanel, isDelay: true);
        AndroidBridge.OnLoginWeiXin();
    }
}
