// Stand-in for NGUI's UICamera (the NGUI plug-in is not available here): the UI camera's event
// system. Nothing is drawn and no screen is touched, so the start program hands it the taps:
// UICamera.Tap(go) delivers OnPress(true), OnPress(false) and OnClick to the tapped object as NGUI
// does for a touch on its collider (SendMessage by name: UIButton, UIToggle, UIEventTrigger,
// UIPlayTween, an editor-set binding and the game's own OnClick methods all receive it). Raycast
// asks the physics stand-in for UI colliders.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>A finger (or the mouse) and the object it is on.</summary>
    public class MouseOrTouch
    {
        public GameObject current;
    }

    public static List<UICamera> list = new List<UICamera>();

    /// <summary>The camera that handled the latest event (the first UI camera until then).</summary>
    public static Camera currentCamera = null;
    /// <summary>The touch being processed; null outside an event.</summary>
    public static MouseOrTouch currentTouch = null;
    /// <summary>The object last found under the finger.</summary>
    public static GameObject hoveredObject;

    public LayerMask eventReceiverMask = -1;
    public float rangeDistance = -1f;

    Camera mCam;

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null) mCam = GetComponent<Camera>();
            return mCam;
        }
    }

    void Awake()
    {
        if (currentCamera == null) currentCamera = cachedCamera;
    }

    void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDisable() { list.Remove(this); }

    void Update()
    {
        if (currentCamera == null && list.Count > 0) currentCamera = list[0].cachedCamera;
    }

    /// <summary>Casts a ray from the screen position through each UI camera and records the UI
    /// collider hit first (hoveredObject). False when no UI collider is there.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera uc in list)
        {
            if (!uc.enabled || !uc.gameObject.activeInHierarchy) continue;
            Camera cam = uc.cachedCamera;
            if (cam == null) continue;
            Vector3 vp = cam.ScreenToViewportPoint(inPos);
            if (vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f) continue;
            Ray ray = cam.ScreenPointToRay(inPos);
            int mask = cam.cullingMask & (int)uc.eventReceiverMask;
            float dist = uc.rangeDistance > 0f ? uc.rangeDistance : cam.farClipPlane - cam.nearClipPlane;
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, dist, mask))
            {
                hoveredObject = hit.collider.gameObject;
                currentCamera = cam;
                return true;
            }
        }
        hoveredObject = null;
        return false;
    }

    /// <summary>Sends a UI message to the object if it is active (NGUI's Notify).</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (!NGUITools.GetActive(go)) return;
        if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    static MouseOrTouch BeginTouch(GameObject go)
    {
        UICamera uc = FindCameraFor(go);
        if (uc != null && uc.cachedCamera != null) currentCamera = uc.cachedCamera;
        MouseOrTouch touch = new MouseOrTouch();
        touch.current = go;
        currentTouch = touch;
        hoveredObject = go;
        return touch;
    }

    static void EndTouch()
    {
        currentTouch = null;
    }

    static UICamera FindCameraFor(GameObject go)
    {
        int mask = 1 << go.layer;
        foreach (UICamera uc in list)
        {
            Camera cam = uc.cachedCamera;
            if (cam != null && (cam.cullingMask & mask) != 0) return uc;
        }
        return list.Count > 0 ? list[0] : null;
    }

    /// <summary>A tap on the object: press, release and click, as NGUI sends them for a touch that
    /// went down and up on the object's collider. False (nothing sent) when the object is not active.</summary>
    public static bool Tap(GameObject go)
    {
        if (!NGUITools.GetActive(go)) return false;
        BeginTouch(go);
        try
        {
            Notify(go, "OnPress", true);
            Notify(go, "OnPress", false);
            Notify(go, "OnClick", null);
        }
        finally
        {
            EndTouch();
        }
        return true;
    }
}
