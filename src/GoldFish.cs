/*
 * Keeps the most recently awoken instance in a static Instance, plays clips on its child
 * Animation, and hides itself on Disappear.
 */
using UnityEngine;

class GoldFish : MonoBehaviour
{
    public static GoldFish Instance = null;
    Transform cacheTransform = null;

    void Awake()
    {
        Instance = this;
        cacheTransform = this.gameObject.transform;
    }

    Animation animObject;

    void Start()
    {
        // The Animation is looked up in Start, so PlayAnimation does nothing before Start.
        animObject = cacheTransform.GetComponentInChildren<Animation>();
    }

    public void PlayAnimation(string animName)
    {
        if (null != animObject)
        {
            animObject.Play(animName, PlayMode.StopAll);
        }
    }

    
    public void Disappear()
    {
        this.gameObject.SetActive(false);
    }
}
