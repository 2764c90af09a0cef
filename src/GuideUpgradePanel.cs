/*
 * Animates a tapping finger for a guide: from Awake, PlayAnim runs immediately and then every 0.5
 * s, alternating the normal and pressed finger, and each pressed phase restarts the click effect
 * tweens; DoGuide hides the whole object.
 */
using UnityEngine;

public class GuideUpgradePanel : MonoBehaviour 
{
    public GameObject fingerNormal;
    public GameObject fingerClick;

    public GameObject fingerClickEffect1;
    public GameObject fingerClickEffect2;

    private bool isInNormal = false;

	void Awake () 
    {
        InvokeRepeating("PlayAnim", 0, 0.5f);
	}

    void PlayAnim()
    {
        isInNormal = !isInNormal;
        fingerNormal.SetActive(isInNormal);
        fingerClick.SetActive(!isInNormal);

        // Effects restart only on the pressed phase, once per 1 s cycle; the first call shows the
        // normal finger.
        if (!isInNormal)
        {
            TweenAlpha tweenAlpha1 = fingerClickEffect1.GetComponent<TweenAlpha>();
            tweenAlpha1.enabled = true;
            tweenAlpha1.ResetToBeginning();
            
            TweenAlpha tweenAlpha2 = fingerClickEffect2.GetComponent<TweenAlpha>();
            tweenAlpha2.enabled = true;
            tweenAlpha2.ResetToBeginning();

            TweenScale tweenSacle = fingerClickEffect2.GetComponent<TweenScale>();
            tweenSacle.enabled = true;
            tweenSacle.ResetToBeginning();
        }
    }

    public void DoNothing()
    {
        
    }

    public void DoGuide()
    {
        gameObject.SetActive(false);
    }
}
