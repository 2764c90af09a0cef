// Stand-in for NGUI's UIToggle (the NGUI plug-in is not available here): a check box, or a radio
// button when it has a group; a click flips it and its onChange list runs.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    /// <summary>Radio group: in a group other than 0 only one toggle is on.</summary>
    public int group = 0;
    /// <summary>Shown (alpha 1) while the toggle is on.</summary>
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone || !mIsActive) Set(value);
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
                if (t != this && t != null && t.group == group) t.Set(false);
        }
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current == null)
        {
            current = this;
            try { EventDelegate.Execute(onChange, this); }
            finally { current = null; }
        }
    }
}
