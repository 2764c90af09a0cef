/*
 * Wraps a WebViewBehavior found on the same object. Showing the panel also makes the web view
 * visible, and onClose hides both the panel and the web view. Awake fetches the component before
 * running the base Awake.
 */
using UnityEngine;
using WebView;

public class WebPanel : PanelBase
{
    public GameObject LeftTop;
    public GameObject RightButtom;

    WebViewCallbackTest m_callback;
    WebViewBehavior webview;
    private Camera uiCamera;
    private UISprite bg;

    public override void Awake()
    {
        m_callback = new WebViewCallbackTest();
        webview = GetComponent<WebViewBehavior>();
        base.Awake();
    }
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool b = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible && webview != null)
            webview.SetVisibility(true);
        return b;
    }
    public void onClose()
    {
        ShowPanel(false, false);
        webview.SetVisibility(false);
    }
}
