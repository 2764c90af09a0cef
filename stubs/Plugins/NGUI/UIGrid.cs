// Stand-in for NGUI's UIGrid (the NGUI plug-in is not available here): lays its children out in
// rows of cellWidth × cellHeight, on Start and whenever repositionNow is set.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();

    /// <summary>Cells per row; 0 = all on one line.</summary>
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Inactive children take no cell.</summary>
    public bool hideInactive = true;
    public OnReposition onReposition;

    bool mReposition = false;
    bool mStarted = false;

    /// <summary>Setting it lays the grid out again on the next update.</summary>
    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    void Start()
    {
        mStarted = true;
        Reposition();
        enabled = false;
    }

    void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    /// <summary>Places the children in their cells now.</summary>
    public void Reposition()
    {
        if (!mStarted && gameObject.activeInHierarchy)
        {
            // Before Start the layout waits for it.
            mReposition = true;
            return;
        }
        mReposition = false;
        int x = 0, y = 0;
        foreach (Transform t in NGUITools.LayoutChildren(transform, hideInactive))
        {
            float depth = t.localPosition.z;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (onReposition != null) onReposition();
    }
}
