// Stand-in for NGUI's NGUIMath (the NGUI plug-in is not available here): the two helpers the layout
// stand-ins use (widget bounds, spring interpolation).
using UnityEngine;

public static class NGUIMath
{
    /// <summary>Bounds, in relativeTo's local space, of every widget at or below content
    /// (inactive ones too when considerInactive). A widget covers width × height around its position.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive = false)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
        bool any = false;
        Vector3 vMin = Vector3.zero, vMax = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            if (!considerInactive && !w.gameObject.activeInHierarchy) continue;
            float hw = w.width * 0.5f, hh = w.height * 0.5f;
            Transform wt = w.transform;
            for (int i = 0; i < 4; ++i)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? -hw : hw, (i & 2) == 0 ? -hh : hh, 0f);
                Vector3 v = relativeTo.InverseTransformPoint(wt.TransformPoint(corner));
                if (!any) { vMin = v; vMax = v; any = true; }
                else { vMin = Vector3.Min(vMin, v); vMax = Vector3.Max(vMax, v); }
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        Bounds b = new Bounds(vMin, Vector3.zero);
        b.Encapsulate(vMax);
        return b;
    }

    /// <summary>How far a spring of this strength closes the gap in deltaTime (NGUI's per-millisecond
    /// lerp of 0.001 × strength, in closed form).</summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = Mathf.Clamp01(0.001f * strength);
        return 1f - Mathf.Pow(1f - step, ms);
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }
}
