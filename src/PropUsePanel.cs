/*
 * Rebuilds the prop-use grid through PropUseGridCreator every time the panel is shown, whatever
 * base.ShowPanel returns, and keeps a static Instance that is set in Awake and cleared on destroy.
 */
using UnityEngine;


public class PropUsePanel : PanelBase
{
    public GameObject gridParent;

    [HideInInspector]
    public int CurrentCondition = -1;

    public static PropUsePanel Instance = null;

	
    public override void Awake()
    {
        Instance = this;
        base.Awake();
    }

    public override bool ShowPanel(bool canVisible = true,  bool isPlayTween = false, int tweengroup = 0)
    {
        bool ret = base.ShowPanel(canVisible,isPlayTween,tweengroup);
        if (canVisible)
        {
            gridParent.GetComponent<PropUseGridCreator>().CreateGrids();
        }
        return ret;
    }

    public override void OnDestroy()
    {
        Instance = null;
        base.OnDestroy();
    }
}
