/*
 * Console panel that switches among three sub-panels: send gift, broadcast and level GM. Each show
 * method calls close first, so at most one sub-panel is active afterwards. OnClose hides all
 * three.
 */
using UnityEngine;


public class ConslePanel : PanelBase
{
    [HideInInspector]
    public static ConslePanel  Instance = null;

    public GameObject          sendGiftPanel;
    public GameObject          broadcastPanel;
    public GameObject          levelGMPanel;

    public override void Awake()
    {
        // Instance is assigned before base.Awake runs, unlike the other panels.
        Instance = this;
        base.Awake();
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool result = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        return result;
    }

    public void showSendGiftPanel()
    {
        close();
        sendGiftPanel.SetActive(true);
    }

    public void showBroadcastPanel()
    {
        close();
        broadcastPanel.SetActive(true);
    }

    public void showLevelGMPanel()
    {
        close();
        levelGMPanel.SetActive(true);
    }

    public void close()
    {
        sendGiftPanel.SetActive(false);
        broadcastPanel.SetActive(false);
        levelGMPanel.SetActive(false);
    }

    public void OnClose()
    {
        close();
    }
}
