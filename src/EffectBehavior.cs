/*
 * Destroys its GameObject destroyDelayTime seconds after Start when destroyType is Auto; with any
 * other type, removal is left to callers of DestroySelf.
 */
using UnityEngine;

class EffectBehavior : MonoBehaviour
{
	public float destroyDelayTime;
	public EffectDefine.EffectDestroyType destroyType = EffectDefine.EffectDestroyType.Auto;

	void Start()
	{
		if (destroyType == EffectDefine.EffectDestroyType.Auto)
		{
			Invoke("DestroySelf", destroyDelayTime);
		}
	}

	public void DestroySelf()
	{
		Destroy(gameObject);
	}
}
