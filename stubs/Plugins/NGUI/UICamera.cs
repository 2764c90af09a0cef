// Stand-in for NGUI's UICamera (the NGUI plug-in is not available here): the UI camera's event
// system. Nothing is drawn and no screen is touched, so the start program hands it the taps:
// UICamera.Tap(go) delivers OnPress(true), OnPress(false) and OnClick to the tapped object as NGUI
// does for a touch on its collider (SendMessage by name: UIButton, UIToggle, UIEventTrigger,
// UIPlayTween, an editor-set binding and the game's own OnClick methods all receive it), and
// UICamera.Drag(go, delta) delivers a drag. Raycast asks the physics stand-in for UI colliders.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>A finger (or the mouse) and the objects it is on.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float clickTime;
    }

    public static List<UICamera> list = new List<UICamera>();

    /// <summary>The camera that handled the latest event (the first UI camera until then).</summary>
    public static Camera currentCamera = null;
    /// <summary>The UI camera handling the current event.</summary>
    public static UICamera current = null;
    /// <summary>The touch being processed; null outside an event.</summary>
    public static MouseOrTouch currentTouch = null;
    public static int currentTouchID = -1;
    /// <summary>The object last found under the finger.</summary>
    public static GameObject hoveredObject;
    public static RaycastHit lastHit;
    public static Vector2 lastTouchPosition = Vector2.zero;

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
    /// collider hit first (hoveredObject, lastHit). False when no UI collider is there.</summary>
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
                lastHit = hit;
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
        current = uc;
        if (uc != null && uc.cachedCamera != null) currentCamera = uc.cachedCamera;
        MouseOrTouch touch = new MouseOrTouch();
        if (currentCamera != null)
        {
            Vector3 sp = currentCamera.WorldToScreenPoint(go.transform.position);
            touch.pos = new Vector2(sp.x, sp.y);
        }
        touch.lastPos = touch.pos;
        touch.pressedCam = currentCamera;
        touch.current = go;
        touch.last = go;
        touch.pressed = go;
        touch.clickTime = Time.realtimeSinceStartup;
        currentTouchID = -1;
        currentTouch = touch;
        hoveredObject = go;
        lastTouchPosition = touch.pos;
        return touch;
    }

    static void EndTouch()
    {
        currentTouch = null;
        current = null;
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

    /// <summary>A drag that starts on the object and moves delta (screen pixels) off it: press,
    /// drag start, drag, drag out, drag end, release.</summary>
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!NGUITools.GetActive(go)) return false;
        MouseOrTouch touch = BeginTouch(go);
        try
        {
            Notify(go, "OnPress", true);
            touch.dragged = go;
            touch.delta = delta;
            touch.totalDelta = delta;
            touch.pos += delta;
            Notify(go, "OnDragStart", null);
            Notify(go, "OnDrag", delta);
            // The finger ends off the object it started on.
            Notify(go, "OnDragOut", go);
            Notify(go, "OnDragEnd", null);
            Notify(go, "OnPress", false);
        }
        finally
        {
            EndTouch();
        }
        return true;
    }
}
