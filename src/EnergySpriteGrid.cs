using UnityEngine;

/// <summary>
/// Short-lived sprite that flies by its TweenPosition and destroys itself on arrival.
/// </summary>
internal class EnergySpriteGrid : BaseGrid
{
    TweenPosition tween;
    // Use this for initialization
    void Start()
    {
         
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void SetGridData(object gridData)
    {
        base.SetGridData(gridData);
        tween = gameObject.GetComponent<TweenPosition>();

        // Destroying on finish means each sprite plays its tween only once.
        EventDelegate.Add(tween.onFinished, OnTweenFinish);
    }

    void OnTweenFinish()
    {
        Destroy(gameObject);
    }
}
