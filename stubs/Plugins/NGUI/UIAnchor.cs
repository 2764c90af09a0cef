// Stand-in for NGUI's UIAnchor (the NGUI plug-in is not available here): an object anchored to the
// UI camera's view. The game reads the camera it anchors to: the camera under (or at) the UIRoot
// above it, else the first camera drawing its layer; nothing is drawn, so it is not moved.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera = null;

    void Awake()
    {
        if (uiCamera == null) uiCamera = RootCamera();
    }

    void Start()
    {
        if (uiCamera == null) uiCamera = RootCamera();
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    Camera RootCamera()
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        return root != null ? root.GetComponentInChildren<Camera>() : null;
    }
}
