/*
 * Exposes the scene's Sky and SkyForeground through a static Instance set in Awake, which
 * SkyForeground uses to read the current sky id. OnDestroy clears the Instance and both
 * references.
 */
using UnityEngine;

class SkyController : MonoBehaviour
{
    [HideInInspector]
    public Transform CacheTransform;

    public static SkyController Instance = null;    

    public Sky sky;
    public SkyForeground skyForeground;

    void Awake()
    {
        Instance = this;
        CacheTransform = gameObject.transform;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        sky = null;
        skyForeground = null;
        Instance = null;
    }
}
