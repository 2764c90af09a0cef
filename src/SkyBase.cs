/*
 * Holds a play or pause flag for UV scrolling and a cached transform. Subclasses override
 * DoUVAnim, and Sky's Update calls it while IsPlayUVAnim is true.
 */
using UnityEngine;

class SkyBase : MonoBehaviour
{
    [HideInInspector]
    public Transform CacheTransform;

    private bool playUVAnim = false;

    public virtual void PlayUV()
    {
        playUVAnim = true;
    }

    public virtual void PauseUV()
    {
        playUVAnim = false;
    }

    public bool IsPlayUVAnim()
    {
        return playUVAnim;
    }

    public virtual void DoUVAnim()
    {

    }
}
