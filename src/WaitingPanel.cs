/*
 * Panel singleton that, each time it is shown, sets its cached object's local z to -200 while
 * keeping x and y. Hiding leaves the position unchanged.
 */
using UnityEngine;


class WaitingPanel : PanelBase
{
    public static WaitingPanel Instance = null;
    public override void Awake()
    {
        base.Awake();
        Instance = this;
    }
    public override void Start()
    {
        base.Start();
    }
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool b = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        if (canVisible)
        {
            Vector3 vec = cacheGameObject.transform.localPosition;
            vec.z = -200;
            cacheGameObject.transform.localPosition = vec;
        }
        return b;
    }
}
