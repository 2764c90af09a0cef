// Stand-in for NGUI's SpringPanel (the NGUI plug-in is not available here): springs a scroll
// view's panel towards target (a local position) over frames, keeping the clipped region in place,
// and switches itself off when it arrives.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    UIPanel mPanel;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
    }

    void Update()
    {
        if (mPanel == null) mPanel = GetComponent<UIPanel>();
        float delta = Time.unscaledDeltaTime;
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        t.localPosition = after;
        if (mPanel != null)
        {
            Vector3 offset = after - before;
            Vector2 cr = mPanel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            mPanel.clipOffset = cr;
        }
    }
}
