/*
 * Base class for every UI panel: it toggles visibility, plays enter and exit tweens by group, sets
 * panel depth, and chains to a queued next panel. ShowPanel acts only when the visibility actually
 * changes. On show it resets depth and tweens and appends the panel to a static list of shown
 * panels. On hide it removes the panel from that list and either hides at once or waits for
 * OnTweenFinished. In both hide paths, once the panel is invisible a pending NexPanel is shown
 * with its own tween settings and createNextPanel is then called with PanelType.Invalid. The
 * statics prePanel, nexPanel and LastShowPanel are shared by all panels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//负责界面的放回返回逻辑，采用引用方式来关联两个界面
//现按照界面优先级显示界面
//一个界面可以被多个控件调用
//
//
//一、关联界面
//————假如当前界面是登录界面LoginPanel，然后可以进入愿意游戏进入MainMenuPanel菜单主界面
//在登录界面显示时，同时保存下一个调用主界面面板ID信息，然后显示
//进入菜单界面后，创建当前界面的返回引用PrePanel为当前界面
//
//二、点击返回按钮
//则根据返回引用调用当前界面的回退逻辑



public class PanelBase : MonoBehaviour
{

    string Name;
    protected bool isPlayTween = false;//是否使用动画
    protected int tweengroup = 0;//同组的动画同时执行
    protected GameObject cacheGameObject;
    protected UIPlayTween[] playTweenArray;

    //变量和临时变量用于记录显示关系
    protected static PanelBase prePanel = null;
    protected static PanelBase nexPanel = null;
    //记录最近显示的界面列表，用于返回的管理
    static List<PanelBase> LastShowPanel = new List<PanelBase>();

    /// <summary>
    /// Static, so a single previous and next link exists for the whole UI rather than one per
    /// panel.
    /// </summary>
    public static PanelBase PrePanel { set { prePanel = value; } get { return prePanel; } }
    public static PanelBase NexPanel { set { nexPanel = value; } get { return nexPanel; } }

    public enum TweenState
    {
        TweenIn,
        TweenOut
    }

    protected TweenState tweenStatus;
    public virtual void Awake()
    {
        cacheGameObject = gameObject;
        Name = name;
    }
    //设置界面的是否可见，这里需要考虑路由的问题
    //界面可以被很多地方调用
    public bool visible
    {

        set
        {
            // Only real changes toggle the GameObject; every hide records this panel as prePanel.
            if (value != visible)
            {
                cacheGameObject.SetActive(value);
                if (!value)
                {
                    prePanel = this;
                }
            }
        }
        get
        {
            return cacheGameObject.activeSelf;
        }
    }

    public virtual void Start()
    {
    }

    public virtual void OnDestroy()
    {
        if (cacheGameObject != null)
        {
            GameObject.Destroy(cacheGameObject);
        }
    }

    public static PanelBase GetTheLastPanel()
    {

        // Requires at least one shown panel; an empty list makes the index -1 and throws.
        return LastShowPanel[LastShowPanel.Count - 1];
    }

    /// <summary>
    /// 显示或隐藏界面，显示时加入LastShowPanel，隐藏时移出
    /// tweengroup动画分组，同组的动画同时执行
    /// </summary>
    /// <param name="canVisible"></param>
    /// <param name="isPlayTween"></param>
    /// <param name="tweengroup"></param>
    /// <returns></returns>
    public virtual bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {

        // Returns false and does nothing when the panel is already in the requested state.
        if (canVisible != visible)
        {
            this.isPlayTween = isPlayTween;
            this.tweengroup = tweengroup;

            // Depth and tween setup are refreshed on every transition before anything becomes
            // visible.
            Reset();
            if (canVisible == true)//当外界请求可以显示时
            {

                // Only the main menu and the prop store are recorded as the current main panel.
                if (this == MainMenuPanel.Instance || this == PropsStorePanel.Instance)
                {
                    PanelManager.Instance.currenMainPanel = PanelManager.Instance.GetPanelType(this);
                }

                visible = true;
                tweenStatus = TweenState.TweenIn;
                if (isPlayTween)
                {
                    OnPanelIn(tweengroup);
                }
                LastShowPanel.Add(this);

            }
            else//不显示时
            {
                tweenStatus = TweenState.TweenOut;
                LastShowPanel.Remove(this);
                // With a tween the panel stays visible until OnTweenFinished sees TweenOut;
                // without one it hides at once.
                if (isPlayTween)
                {

                    OnPanelOut(tweengroup);
                }
                else
                {//如果没有要求tween动画。则直接隐藏
                    visible = false;

                    if (NexPanel != null)//要显示界面的下一个界面
                    {
                        NexPanel.ShowPanel(true, nexPanel.isPlayTween, nexPanel.tweengroup);
                        PanelManager.Instance.createNextPanel(PanelType.Invalid, false, 0);
                    }
                }
            }
            return true;

        }
        return false;
    }


    public virtual void OnPanelIn(int tweengroup)
    {

        if (playTweenArray != null && playTweenArray.Length > 0)
        {
            foreach (UIPlayTween item in playTweenArray)
            {
                // Only tweens whose group matches are played; other groups stay idle.
                if (item.tweenGroup == tweengroup)
                {
                    item.Play(true);
                }
            }
        }
    }

    public virtual void OnPanelOut(int tweengroup)
    {

        if (playTweenArray != null && playTweenArray.Length > 0)
        {
            foreach (UIPlayTween item in playTweenArray)
            {
                if (item.tweenGroup == tweengroup)
                {
                    item.Play(true);
                }
            }
        }
        else
        {

            visible = false;

            if (NexPanel != null)//要显示界面的下一个界面
            {
                NexPanel.ShowPanel(true, nexPanel.isPlayTween, nexPanel.tweengroup);
                PanelManager.Instance.createNextPanel(PanelType.Invalid, false, 0);
            }
        }
    }

    //设置界面深度
    protected void UpdatePanelDepth()
    {
        UIPanel panelComp = gameObject.GetComponent<UIPanel>();
        if (panelComp != null)
        {
            panelComp.depth = PanelManager.Instance.GetPanelDepth(this);
        }
    }

    //初始化动画播放，需要把关联的动画关闭
    //以便切换界面时候可以播放
    //目前无法实现自己关联自己播放功能
    //
    private void InitTweenAnimation()
    {
        //获取界面TWEEN播放的控件

        if (playTweenArray == null)
        {
            // The UIPlayTween components are read once and reused on later calls.
            playTweenArray = cacheGameObject.GetComponents<UIPlayTween>();
        }

        if (playTweenArray != null && playTweenArray.Length > 0)
        {
            foreach (UIPlayTween item in playTweenArray)
            {
                if (item.tweenTarget != null)
                {
                    UITweener[] utChildren = item.tweenTarget.GetComponents<UITweener>();
                    foreach (var ut in utChildren)
                    {
                        // Target tweeners are disabled so they don't play on their own and only
                        // start through UIPlayTween.
                        ut.enabled = false;
                    }

                    // Hooks each play tween's finish event so OnTweenFinished can complete a
                    // pending hide.
                    EventDelegate.Add(item.onFinished, OnTweenFinished);

                }
            }
        }


    }

    public virtual void OnTweenFinished()
    {
        // Finishing an exit tween performs the deferred hide and next-panel chain; finishing an
        // entry tween marks the parent UIPanel dirty so it redraws.
        if (tweenStatus.Equals(TweenState.TweenOut))
        {
            visible = false;
            if (NexPanel != null)//要显示界面的下一个界面
            {
                NexPanel.ShowPanel(true, nexPanel.isPlayTween, nexPanel.tweengroup);
                PanelManager.Instance.createNextPanel(PanelType.Invalid, false, 0);
            }
        }
        else if (tweenStatus.Equals(TweenState.TweenIn))
        {
            gameObject.GetComponentInParent<UIPanel>().SetDirty();
        }
    }

    public virtual void Reset()
    {
        UpdatePanelDepth();
        InitTweenAnimation();
    }


    /// <summary>
    /// Stores tween settings without changing visibility; the chain reads them when this panel is
    /// shown as NexPanel.
    /// </summary>
    public virtual void setPlayTween(bool isPlayTween = false, int tweengroup = 0)
    {
        this.isPlayTween = isPlayTween;
        this.tweengroup = tweengroup;
    }


}
