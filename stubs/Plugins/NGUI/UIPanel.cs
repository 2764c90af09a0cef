// Stand-in for NGUI's UIPanel (the NGUI plug-in is not available here): a group of widgets with its
// own alpha, draw depth and clip rectangle. Nothing is drawn; the state is kept for the game and for
// the start program, which reads UIPanel.list to print the panels on screen.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
    /// <summary>Every enabled panel, sorted by depth.</summary>
    public static List<UIPanel> list = new List<UIPanel>();

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    /// <summary>Set when the panel must rebuild what it draws.</summary>
    [HideInInspector] public bool isDirty;

    public override float alpha
    {
        get { return mAlpha; }
        set { float a = Mathf.Clamp01(value); if (mAlpha != a) { mAlpha = a; SetDirty(); } }
    }

    public int depth
    {
        get { return mDepth; }
        set { if (mDepth != value) { mDepth = value; SortList(); } }
    }

    /// <summary>Clip rectangle: centre x, centre y, width, height.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { if (mClipRange != value) { mClipRange = value; SetDirty(); } }
    }

    /// <summary>Offset of the clip rectangle, moved when the panel's content is scrolled.</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { if (mClipOffset != value) { mClipOffset = value; SetDirty(); } }
    }

    /// <summary>The clip rectangle with its offset applied.</summary>
    public Vector4 finalClipRegion
    {
        get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
    }

    public void SetDirty() { isDirty = true; }

    void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
        SortList();
    }

    void OnDisable() { list.Remove(this); }

    static void SortList()
    {
        list.RemoveAll(p => p == null);
        // Stable: equal depths keep the order in which the panels were enabled.
        List<UIPanel> sorted = new List<UIPanel>(list);
        sorted.Sort((a, b) => a.mDepth.CompareTo(b.mDepth) != 0 ? a.mDepth.CompareTo(b.mDepth) : list.IndexOf(a).CompareTo(list.IndexOf(b)));
        list.Clear();
        list.AddRange(sorted);
    }
}
