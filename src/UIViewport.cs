using UnityEngine;

/// <summary>
/// Fits this camera's viewport rectangle to the screen area spanned by two transforms as seen through the source camera.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// Main camera, usually the one showing the world and not the UI.
    /// </summary>

    public Camera sourceCamera;

    /// <summary>
    /// Top left corner of the viewport's rectangle, projected through the source camera.
    /// </summary>

    public Transform topLeft;

    /// <summary>
    /// Bottom right corner of the viewport's rectangle, projected through the source camera.
    /// </summary>

    public Transform bottomRight;

    /// <summary>
    /// Multiplied by the viewport's relative height to give this camera's orthographic size.
    /// </summary>

    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the corner transforms have already moved this frame.
    /// </summary>
    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so the bottom right corner gives the rect's lower edge.
            // Example: on a 1000x500 screen, v0 (100, 400) and v1 (600, 150) give a rect at (0.1,
            // 0.3) sized 0.5 by 0.5, and with fullSize 1 an orthographic size of 0.5.
            Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height, (v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);
            float x = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != x) mCam.orthographicSize = x;
        }
    }
}
