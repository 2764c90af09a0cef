// Stand-in for NGUI's UITable (the NGUI plug-in is not available here): lays its children out in a
// table whose cells are as big as each child's widgets, on Start and whenever its children change.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    /// <summary>Children per row; 0 = one row.</summary>
    public int columns = 0;
    public bool hideInactive = true;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;

    bool mReposition = false;
    bool mStarted = false;
    readonly List<Transform> mLast = new List<Transform>();

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void LateUpdate()
    {
        // While enabled the table follows its children: it lays them out again when one is added,
        // removed, shown or hidden.
        if (mReposition || !SameChildren(NGUITools.LayoutChildren(transform, hideInactive))) Reposition();
    }

    bool SameChildren(List<Transform> list)
    {
        if (list.Count != mLast.Count) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != mLast[i]) return false;
        return true;
    }

    /// <summary>Places the children now.</summary>
    public void Reposition()
    {
        if (!mStarted && gameObject.activeInHierarchy)
        {
            mReposition = true;
            return;
        }
        mReposition = false;
        List<Transform> children = NGUITools.LayoutChildren(transform, hideInactive);
        mLast.Clear();
        mLast.AddRange(children);
        if (children.Count > 0) RepositionVariableSize(children);
        if (onReposition != null) onReposition();
    }

    void RepositionVariableSize(List<Transform> children)
    {
        float xOffset = 0f, yOffset = 0f;
        int cols = columns > 0 ? children.Count / columns + 1 : 1;
        int rows = columns > 0 ? columns : children.Count;
        Bounds[,] bounds = new Bounds[cols, rows];
        Bounds[] boundsRows = new Bounds[rows];
        Bounds[] boundsCols = new Bounds[cols];
        int x = 0, y = 0;
        foreach (Transform t in children)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, t, !hideInactive);
            Vector3 scale = t.localScale;
            b.min = Vector3.Scale(b.min, scale);
            b.max = Vector3.Scale(b.max, scale);
            bounds[y, x] = b;
            boundsRows[x].Encapsulate(b);
            boundsCols[y].Encapsulate(b);
            if (++x >= columns && columns > 0) { x = 0; ++y; }
        }
        x = 0; y = 0;
        foreach (Transform t in children)
        {
            Bounds b = bounds[y, x];
            Bounds br = boundsRows[x];
            Bounds bc = boundsCols[y];
            Vector3 pos = t.localPosition;
            pos.x = xOffset + b.extents.x - b.center.x;
            pos.x += b.min.x - br.min.x + padding.x;
            pos.y = -yOffset - b.extents.y - b.center.y;
            pos.y += (b.max.y - b.min.y - bc.max.y + bc.min.y) * 0.5f - padding.y;
            xOffset += br.max.x - br.min.x + padding.x * 2f;
            t.localPosition = pos;
            if (++x >= columns && columns > 0)
            {
                x = 0;
                ++y;
                xOffset = 0f;
                yOffset += bc.size.y + padding.y * 2f;
            }
        }
    }
}
