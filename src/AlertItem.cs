/*
 * Shows a short floating tip. showTip stores the text and starts a coroutine that fades the label
 * in while it rises, holds it, fades it out while it rises further, then destroys the whole
 * object.
 */
using UnityEngine;
using System.Collections;

public class AlertItem : MonoBehaviour
{

    private UILabel tipLabel;

    private string tipStr = string.Empty;


    private void Awake()
    {
        tipLabel = this.gameObject.GetComponent<UILabel>();
    }

    public void showTip(string tips)
    {
        tipStr = tips;
        // The coroutine is started by its name as a string, so renaming startAnim means changing
        // this string too.
        StartCoroutine("startAnim");
    }

    /// <summary>
    /// Each tip lives about 1.8 seconds. It moves from y 100 to 250 in 0.3 s, and the 1.5 s wait
    /// includes that tween. It then moves to 400 and fades out over 0.3 s before the object is
    /// destroyed.
    /// </summary>
    private IEnumerator startAnim()
    {
        tipLabel .text = tipStr;
        tipLabel.alpha = 0;
        this.transform.localPosition = new Vector3(0, 100, -500); 
        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 250, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 1);
        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 400, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 0);
        yield return new WaitForSeconds(0.3f);
        Destroy(this.gameObject);
      }

    private void Update()
    {

    }
}
