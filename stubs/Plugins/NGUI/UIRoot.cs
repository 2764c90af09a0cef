// Stand-in for NGUI's UIRoot (the NGUI plug-in is not available here): the top of the UI, scaling
// the virtual screen (manualHeight pixels high) to the real one.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    /// <summary>The virtual screen height the UI is laid out in.</summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.PixelPerfect)
                return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            return manualHeight;
        }
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    void Start() { UpdateScale(); }

    void Update() { UpdateScale(); }

    void UpdateScale()
    {
        float size = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (!(Mathf.Abs(ls.x - size) <= float.Epsilon) || !(Mathf.Abs(ls.y - size) <= float.Epsilon) || !(Mathf.Abs(ls.z - size) <= float.Epsilon))
            transform.localScale = new Vector3(size, size, size);
    }
}
