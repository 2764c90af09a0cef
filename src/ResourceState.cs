/*
 * Cache entry for one resource. IsTimeOut expires Discard entries at once and Temp entries 30
 * seconds after the last clone; for example, a clone at 100 expires after 130.
 */
using UnityEngine;
using System;

public class ResourceState
{
	public ResourceState()
	{
	}

	public bool IsTimeOut(float tm)
	{
		if (mHoldType == ResHoldType.Discard)
			return true;

		if (mHoldType == ResHoldType.Temp && tm > mLastCloneTime + 30)
			return true;

		return false;
	}

	public ResType mResType = ResType.Invalid;
	public string mResName = string.Empty;

	public UnityEngine.Object mResObj;
	public bool mIsLoaded = false;

	public ResHoldType mHoldType;

	public float mLastCloneTime = 0;
}
