/*
 * Scrolls the message label across the screen once per remaining showNum. Each pass re-arms the
 * label's TweenPosition so that finishing one pass calls showMessage again. When the count reaches
 * zero the panel hides itself, and hiding always resets showNum to 0.
 */
using Assets.Scripts.Config;
using System.Linq;
using UnityEngine;

class BroadcastPanel :PanelBase
{
    [HideInInspector]
    public static BroadcastPanel Instance;
    UILabel message_lab;
    int showNum = 0;
    public override void Awake()
    {
        Instance = this;
        message_lab = CoreUtility.findTransform(transform, "message").GetComponent<UILabel>();
        base.Awake();
    }

    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool ret=base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible)
        {
            showMessage();
        }
        else
        {
            // Hiding the panel by any route drops any passes still pending.
            showNum = 0;
        }
        return ret;
    }
    void showMessage()
    {
        if (showNum > 0)
        {
            TweenPosition tween = message_lab.GetComponent<TweenPosition>();
            // This is the visible width for a 640-unit-high layout, in integer math. On a
            // 1920x1080 screen it is 640*1920/1080 = 1137, so the label runs from x = 568 + label
            // width to the mirrored negative value.
            int width = 640 * Screen.width / Screen.height;
            tween.from = new Vector3(width / 2 + message_lab.width, 0, 0);
            tween.to = new Vector3(-(width / 2 + message_lab.width), 0, 0);
            tween.duration = 6;
            tween.ResetToBeginning();
            // Clearing the handlers before adding showMessage keeps exactly one callback. Stacked
            // callbacks would fire showMessage several times per pass and use up showNum too fast.
            tween.onFinished.Clear();
            tween.Play(true);
            EventDelegate.Add(tween.onFinished, showMessage);
            showNum--;
        }
        else
        {
            // Nothing is left to show, so the panel closes. Closing resets showNum through the
            // ShowPanel override.
            ShowPanel(false);
        }
    }
    public void getBroadCast()
    {
        if (showNum > 0)
        {
            ShowPanel(true);
        }
        else
        {
            Debug.LogError("broadcast num is 0");
        }
    }

    public void OnClose()
    {

    }
}
