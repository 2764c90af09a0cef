// Stand-in for NGUI's NGUITools (the NGUI plug-in is not available here): the helpers the game calls
// to add, show, hide and destroy UI objects.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Instantiates prefab under parent with a reset local transform and the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return Attach(Object.Instantiate(prefab) as GameObject, parent);
    }

    static GameObject Attach(GameObject go, GameObject parent)
    {
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>The children a grid or table lays out, in order: all of them, or the active ones.</summary>
    internal static System.Collections.Generic.List<Transform> LayoutChildren(Transform parent, bool hideInactive)
    {
        var list = new System.Collections.Generic.List<Transform>();
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        return list;
    }

    /// <summary>Unparents and destroys the object (the destroy itself happens at the end of the frame).</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    /// <summary>Activates or deactivates the object. Activating an object whose children are all
    /// inactive activates them too (the old nested scheme NGUI stays compatible with).</summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null) return;
        if (state) Activate(go.transform);
        else go.SetActive(false);
    }

    static void Activate(Transform t)
    {
        t.gameObject.SetActive(true);
        for (int i = 0; i < t.childCount; ++i)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; ++i)
            Activate(t.GetChild(i));
    }

    /// <summary>The component of type T on the object or the nearest of its parents.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>The first enabled camera that draws the given layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera uc in UICamera.list)
        {
            Camera cam = uc.cachedCamera;
            if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        }
        Camera[] cameras = Camera.allCameras;
        foreach (Camera cam in cameras)
            if ((cam.cullingMask & mask) != 0) return cam;
        return null;
    }
}
