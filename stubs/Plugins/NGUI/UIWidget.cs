// Stand-in for NGUI's UIWidget (the NGUI plug-in is not available here): a drawable UI element's
// state (colour, alpha, depth, size). Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    /// <summary>Set whenever the widget changed since it was last looked at.</summary>
    [HideInInspector] public bool mChanged = true;

    public Color color
    {
        get { return mColor; }
        set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { if (mColor.a != value) { mColor.a = value; MarkAsChanged(); } }
    }

    public int depth
    {
        get { return mDepth; }
        set { if (mDepth != value) { mDepth = value; MarkAsChanged(); } }
    }

    public int width
    {
        get { return mWidth; }
        set { if (value < 2) value = 2; if (mWidth != value) { mWidth = value; MarkAsChanged(); } }
    }

    public int height
    {
        get { return mHeight; }
        set { if (value < 2) value = 2; if (mHeight != value) { mHeight = value; MarkAsChanged(); } }
    }

    /// <summary>The panel this widget is drawn by: the nearest UIPanel at or above it.</summary>
    public UIPanel panel
    {
        get { return NGUITools.FindInParents<UIPanel>(gameObject); }
    }

    /// <summary>Own alpha times the alpha of the panel that draws it.</summary>
    public override float finalAlpha
    {
        get
        {
            UIPanel p = panel;
            return p != null ? alpha * p.finalAlpha : alpha;
        }
    }

    public virtual void MarkAsChanged() { mChanged = true; }

    /// <summary>Snaps the widget to whole pixels. There is no art here, so the size stays as it is.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        transform.localPosition = pos;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
        MarkAsChanged();
    }
}
