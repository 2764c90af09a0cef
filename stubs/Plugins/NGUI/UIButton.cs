// Stand-in for NGUI's UIButton (the NGUI plug-in is not available here): a button whose onClick
// list runs when it is clicked (UICamera sends OnClick) while it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    UISprite mSprite;

    /// <summary>Clickable: enabled, and its collider (if it has one) enabled.</summary>
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                SetState(value ? State.Normal : State.Disabled);
            }
            else enabled = value;
        }
    }

    /// <summary>The sprite shown in the normal state (set on the tweenTarget's UISprite).</summary>
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null && Sprite != null) mNormalSprite = Sprite.spriteName;
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            if (Sprite != null && !string.IsNullOrEmpty(value) && mState == State.Normal)
                Sprite.spriteName = value;
        }
    }

    UISprite Sprite
    {
        get
        {
            if (mSprite == null)
            {
                GameObject go = tweenTarget != null ? tweenTarget : gameObject;
                mSprite = go.GetComponent<UISprite>();
            }
            return mSprite;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (mNormalSprite == null && Sprite != null) mNormalSprite = Sprite.spriteName;
    }

    protected override void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        base.OnPress(isPressed);
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try { EventDelegate.Execute(onClick, this); }
            finally { current = null; }
        }
    }
}
