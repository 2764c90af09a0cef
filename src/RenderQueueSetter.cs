/*
 * Applies the inspector renderQueue value to this object's material at Awake, then again whenever
 * a per-frame check finds it differs from the last value applied.
 */
using UnityEngine;

public class RenderQueueSetter : MonoBehaviour
{
    public int renderQueue;
    int PrerenderQueue;

    public void Awake()
    {
        PrerenderQueue = renderQueue;
        gameObject.renderer.material.renderQueue = renderQueue;
    }

    private void Update()
    {
        if (PrerenderQueue != renderQueue)
        {
            PrerenderQueue = renderQueue;
            gameObject.renderer.material.renderQueue = renderQueue;
        }
    }
}
