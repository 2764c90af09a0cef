/*
 * Caches the resources of one ResType by name, loads missing ones through ResourceCMFun.GetPrefab
 * inside a coroutine, and evicts them by explicit release or by timeout. DoLoadResource adds the
 * state before loading, so a second request for the same name finds it and waits for mIsLoaded
 * instead of loading again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceStore
{
	public ResourceStore()
	{
	}

	public ResourceState GetResource(string resName)
	{
		ResourceState state = null;
		m_Resources.TryGetValue(resName, out state);
		return state;
	}

	public void ReleaseResource(string resName)
	{
		ResourceState state = null;
		m_Resources.TryGetValue(resName, out state);
		if (state != null)
		{
			// Clearing the state first means any holder of this ResourceState sees it as unloaded.
			state.mIsLoaded = false;
			state.mResObj = null;
            Resources.UnloadUnusedAssets();

			m_Resources.Remove(resName);
		}
	}

	public void RecycleResource()
	{
		float currTime = Time.realtimeSinceStartup;
		List<string> delList = new List<string>();
		// Keys are copied so that entries can be removed while looping.
		delList.AddRange(m_Resources.Keys);
		foreach (string resName in delList)
		{
			ResourceState state = GetResource(resName);
			if (state != null && state.IsTimeOut(currTime))
			{
				m_Resources.Remove(resName);
			}
		}

		Resources.UnloadUnusedAssets();
	}

	private bool AddResource(string resName, ResourceState resState)
	{
		if (m_Resources.ContainsKey(resName))
		{
			Log.Error("ResourceStore.AddResource( ' " + resName + " ' ) , already exists ");
			return false;
		}
		try
		{
			m_Resources.Add(resName, resState);
		}
		catch (Exception ex)
		{
			Log.Error("ResourceStore.AddResource( ' " + resName + " ' ) , raise an exception , ex := " + ex.Message);
		}

		return true;
	}

	public IEnumerator DoLoadResource(string resName, OnResouceLoaded on_load, object userData)
	{
		//是否已经加入
		ResourceState resState = null;
		if (m_Resources.TryGetValue(resName, out resState))
		{
			int wait_count = 0;
			// wait_count grows after each yield and the loop breaks once it passes 10, so the wait
			// lasts at most 11 frames; after that on_load still runs, so callbacks must check
			// mIsLoaded.
			while (!resState.mIsLoaded)
			{
				yield return new WaitForEndOfFrame();
				wait_count++;
				if (wait_count > 10)
				{
					Log.Info("DoLoadResource( ' " + resName + " ' ) , out time !");

					break;
				}
			}

			if (on_load != null)
			{
				on_load(resState, userData);
				resState.mLastCloneTime = Time.realtimeSinceStartup;
			}

			yield break;
		}

		resState = new ResourceState();
		// Uses the store's own resType, which stays Invalid unless the creator sets it.
		resState.mResType = resType;
		resState.mResName = resName;
		m_Resources.Add(resName, resState);

		string assetPath = ResourceDatabase.BuildResourcePath(resType, resName);
		UnityEngine.Object temp = ResourceCMFun.GetPrefab(assetPath, resName);
		// If GetPrefab returns null, the unloaded state stays in the dictionary and on_load is not
		// called, so later requests wait 11 frames and then receive the unloaded state.
		if (temp != null)
		{
			resState.mResObj = temp;
			resState.mIsLoaded = true;
			if (on_load != null)
			{
				on_load(resState, userData);
				resState.mLastCloneTime = Time.realtimeSinceStartup;
			}
		}
		yield return null;
	}

	public ResType resType = ResType.Invalid;
	public Dictionary<string, ResourceState> m_Resources = new Dictionary<string, ResourceState>();
}
