// Stand-in for NGUI's UIBasicSprite (the NGUI plug-in is not available here): the sprite base
// holding the fill amount of filled (progress) sprites.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Filled }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;

    public Type type
    {
        get { return mType; }
        set { if (mType != value) { mType = value; MarkAsChanged(); } }
    }

    /// <summary>How much of a filled sprite shows, 0..1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mFillAmount != val) { mFillAmount = val; MarkAsChanged(); }
        }
    }
}
