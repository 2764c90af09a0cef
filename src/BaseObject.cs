/*
 * Tracks whether any camera currently renders this object, using Unity's visibility callbacks, and
 * logs every change together with the object's name.
 */
using UnityEngine;

class BaseObject : MonoBehaviour
{
    // 添加渲染观察
    private bool isRendering = false;
    public bool IsRendering
    {
        get { return isRendering; }
    }

    public float lastRenderingTime;
    public float currentRenderingTime;

	// Update is called once per frame
	void Update ()
	{

    }

    /// <summary>
    /// 进入可视区域
    /// </summary>
    void OnBecameVisible()
    {
        // Unity calls this when a renderer on the same object becomes visible, so without a
        // renderer neither callback fires.
        isRendering = true;
        Log.Error("isRendering:" + isRendering + ",GameObj:" + gameObject.name);
    }
    /// <summary>
    /// 进入非可视区域
    /// </summary>
    void OnBecameInvisible()
    {
        isRendering = false;
        Log.Error("isRendering:" + isRendering + ",GameObj:" + gameObject.name);
    }
}
