// Stand-in for NGUI's UIPlayTween (the NGUI plug-in is not available here): plays the tweens of one
// group on a target (on a click, or when Play is called), optionally switches the target off when
// they end, and runs onFinished once all of them have finished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Plays the tweens of one group on the target from a click, from a press or release (depending on
/// the trigger), or from a Play call. It counts the started tweens and runs onFinished once when
/// the last one finishes. Update switches the target off when all have stopped in the chosen
/// direction. Triggers other than click and press never start it here, unlike NGUI's UIPlayTween,
/// which also reacts to hover, selection and similar events.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    UITweener[] mTweens;
    int mActive = 0;

    void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    void Start()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick) Play(true);
    }

    void OnPress(bool isPressed)
    {
        if (!enabled) return;
        if (trigger == Trigger.OnPress || (trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed))
            Play(isPressed);
    }

    void Update()
    {
        if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null) return;
        bool isFinished = true;
        bool properDirection = true;
        foreach (UITweener tw in mTweens)
        {
            if (tw == null || tw.tweenGroup != tweenGroup) continue;
            if (tw.enabled)
            {
                isFinished = false;
                break;
            }
            else if ((int)tw.direction != (int)disableWhenFinished)
            {
                properDirection = false;
            }
        }
        if (isFinished)
        {
            if (properDirection) NGUITools.SetActive(tweenTarget, false);
            mTweens = null;
        }
    }

    /// <summary>Plays the group's tweens on the target forward (true) or in reverse.</summary>
    public void Play(bool forward)
    {
        mActive = 0;
        GameObject go = tweenTarget == null ? gameObject : tweenTarget;

        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }

        mTweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();

        if (mTweens.Length == 0)
        {
            if (disableWhenFinished != DisableCondition.DoNotDisable) NGUITools.SetActive(tweenTarget, false);
            return;
        }

        bool activated = false;
        if (playDirection == Direction.Reverse) forward = !forward;

        foreach (UITweener tw in mTweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (!activated && !NGUITools.GetActive(go))
            {
                activated = true;
                NGUITools.SetActive(go, true);
            }
            ++mActive;
            if (playDirection == Direction.Toggle)
            {
                EventDelegate.Add(tw.onFinished, OnFinished, true);
                tw.Toggle();
            }
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled)) tw.ResetToBeginning();
                EventDelegate.Add(tw.onFinished, OnFinished, true);
                tw.Play(forward);
            }
        }
    }

    void OnFinished()
    {
        if (--mActive == 0 && current == null)
        {
            current = this;
            try { EventDelegate.Execute(onFinished, this); }
            finally { current = null; }
        }
    }
}
