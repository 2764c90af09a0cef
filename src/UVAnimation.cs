/*
 * Scrolls the main texture offset to UVSpeed times game time, using the shared material in the
 * editor and the instance material elsewhere.
 */
using UnityEngine;

class UVAnimation : MonoBehaviour
{
    public Vector2 UVSpeed = new Vector2(0.1f, 0.1f);

    void Update()
    {
        if (renderer == null || renderer.material == null)
            return;

        Vector2 newUV = Time.time * UVSpeed;

        Material material = Application.isEditor ? renderer.sharedMaterial : renderer.material; ;
        if (material != null)
        {
            material.SetTextureOffset("_MainTex", newUV);
        }

    }
}
