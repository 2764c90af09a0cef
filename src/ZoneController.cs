/*
 * A single-instance toggle for a 3D zone object. It hides itself in Awake, Show3dZone changes its
 * active state only when the state differs, and Instance is cleared on destroy.
 */
using UnityEngine;

internal class ZoneController : MonoBehaviour
{
    public static ZoneController Instance = null;

    void Awake()
    {
        Instance = this;

        gameObject.SetActive(false);
    }

    void Start()
    {
    }

    public void Show3dZone(bool canVisible)
    {
        if (canVisible != this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(canVisible);
        }
    }
    private void OnDestroy()
    {
        Instance = null;
    }
}
