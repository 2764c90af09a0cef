// Stand-in for NGUI's UIProgressBar (the NGUI plug-in is not available here): a 0..1 value shown by
// its foreground widget (a filled sprite's fill amount); onChange runs when the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    /// <summary>The widget that shows the value (a view binds the child of this name).</summary>
    public UIWidget foregroundWidget;
    [SerializeField] protected float mValue = 1f;

    /// <summary>Number of steps the value snaps to (0 or 1: no snapping).</summary>
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            float before = this.value;
            mValue = val;
            if (before != this.value)
            {
                ForceUpdate();
                if (current == null)
                {
                    current = this;
                    try { EventDelegate.Execute(onChange, this); }
                    finally { current = null; }
                }
            }
        }
    }

    protected virtual void Start() { ForceUpdate(); }

    /// <summary>Shows the value on the foreground widget.</summary>
    public virtual void ForceUpdate()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
        else if (foregroundWidget != null) foregroundWidget.MarkAsChanged();
    }
}
