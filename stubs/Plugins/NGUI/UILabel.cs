// Stand-in for NGUI's UILabel (the NGUI plug-in is not available here): a text widget holding its
// text and text colours. Nothing is drawn.
using UnityEngine;

/// <summary>
/// Keeps the text and its colours and marks the widget changed when one of them differs, but
/// nothing is drawn; NGUI's UILabel also lays out and renders the text.
/// </summary>
public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] bool mApplyGradient = false;
    [SerializeField] Color mGradientTop = Color.white;
    [SerializeField] Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
    [SerializeField] Color mEffectColor = Color.black;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText != value) { mText = value; MarkAsChanged(); }
        }
    }

    public bool applyGradient
    {
        get { return mApplyGradient; }
        set { if (mApplyGradient != value) { mApplyGradient = value; MarkAsChanged(); } }
    }

    public Color gradientTop
    {
        get { return mGradientTop; }
        set { if (mGradientTop != value) { mGradientTop = value; MarkAsChanged(); } }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { if (mGradientBottom != value) { mGradientBottom = value; MarkAsChanged(); } }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { if (mEffectColor != value) { mEffectColor = value; MarkAsChanged(); } }
    }
}
