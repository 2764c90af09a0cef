/*
 * Animates energy icons that fly between UI points. Each create method adds a copy of UIEnergyItem
 * under this panel and sets the copy's TweenPosition endpoints from the world positions of two
 * transforms, converted by this panel's InverseTransformPoint. It then adds the caller's callback
 * to the tween's finish event and plays forward, with the target disabled after the forward play.
 * createCostEnergyItem flies from the top bar's energy sprite to the props store's start button;
 * createAddEnergyItem flies from a given transform to that energy sprite.
 */
using UnityEngine;

public class TweenSpritesPanel : PanelBase
{
    public GameObject UIEnergyItem;

    private static TweenSpritesPanel instance;
    public static TweenSpritesPanel Instance
    {
        get { return instance; }
    }
    public override void Awake()
    {
        base.Awake();
        instance = this;
    }
    public override bool ShowPanel(bool canVisible = true, bool isPlayTween = false, int tweengroup = 0)
    {
        bool b = base.ShowPanel(canVisible, isPlayTween, tweengroup);
        return b;
    }
    public void createCostEnergyItem(EventDelegate.Callback callback)
    {
        Transform beginPos = TopBarPanel.Instance.energySprite;
        Transform endPos = PropsStorePanel.Instance.startBtn;

        GameObject newtion = NGUITools.AddChild(transform.gameObject, UIEnergyItem);
        UIPlayTween uit = newtion.GetComponent<UIPlayTween>();
        TweenPosition tp = uit.tweenTarget.GetComponent<TweenPosition>();
        uit.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
        tp.from = transform.InverseTransformPoint(beginPos.position);
        tp.to = transform.InverseTransformPoint(endPos.position);
        EventDelegate.Add(tp.onFinished, callback);
        uit.Play(true);
    }
    public void createAddEnergyItem(Transform beginPos, EventDelegate.Callback callback)
    {
        Transform endPos = TopBarPanel.Instance.energySprite;

        GameObject newtion = NGUITools.AddChild(transform.gameObject, UIEnergyItem);
        UIPlayTween uit = newtion.GetComponent<UIPlayTween>();
        TweenPosition tp = uit.tweenTarget.GetComponent<TweenPosition>();
        uit.disableWhenFinished = AnimationOrTween.DisableCondition.DisableAfterForward;
        tp.from = transform.InverseTransformPoint(beginPos.position);
        tp.to = transform.InverseTransformPoint(endPos.position);
        EventDelegate.Add(tp.onFinished, callback);
        uit.Play(true);
    }
}
