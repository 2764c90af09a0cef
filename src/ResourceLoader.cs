/*
 * MonoBehaviour singleton, set in Awake, that runs ResourceStore load coroutines. The Ex form gets
 * or creates the store for a type and skips resources that are already loaded.
 */
using UnityEngine;

internal class ResourceLoader : MonoBehaviour
{
	public static ResourceLoader Instance = null;
	private void Awake()
	{
		Instance = this;
	}
	private void Start()
	{
	}
	public Coroutine RequestLoadResource(ResourceStore store, string resName, OnResouceLoaded on_load, object userData)
	{
		return StartCoroutine(store.DoLoadResource(resName, on_load, userData));
	}
	public Coroutine RequestLoadResourceEx(ResType resType, string resName, OnResouceLoaded on_load = null, object userData = null)
	{
		ResourceStore resourceStore = TSingleton<ResourceDatabase>.Instance.GetResourceStore(resType, true);
		if (resourceStore == null)
		{
			return null;
		}
		ResourceState resource = resourceStore.GetResource(resName);
		if (resource != null && resource.mIsLoaded)
		{
			// Returns null instead of a coroutine, and on_load is not called in this case.
			return null;
		}
		return RequestLoadResource(resourceStore, resName, on_load, userData);
	}
}
