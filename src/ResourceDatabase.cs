/// <summary>
/// Registry that maps each ResType to one ResourceStore, creating stores on demand and forwarding
/// lookups, releases and prefab cloning to them. BuildResourcePath turns a type and a name into an
/// asset path under that type's folder.
/// </summary>
internal class ResourceDatabase : TSingleton<ResourceDatabase>
{
	/// <summary>
	/// Indexed by the ResType's integer value, so only values 0 and 1 have a folder; any other
	/// value throws IndexOutOfRangeException.
	/// </summary>
	public static string[] ResTypeDir = new string[] { "Prefab/UI/", "Audio/" };
	public static string BuildResourcePath(ResType resType, string resName)
	{
		// Example: type 1 with "Click" gives "Audio/Click", while type 0 with "Login" gives
		// "Prefab/UI/Login/Login".
		if (resType != 0)
		{
			return ResTypeDir[(int)resType] + resName;
		}
		return ResTypeDir[(int)resType] + resName + "/" + resName;
	}
	public ResourceDatabase()
	{
		m_AllResources = new System.Collections.Generic.Dictionary<ResType, ResourceStore>();
	}
	public ResourceStore GetResourceStore(ResType resType)
	{
		return GetResourceStore(resType, false);
	}
	/// <summary>
	/// A store is added only when none exists, so each type has at most one store, and it is tagged
	/// with its type so its loads can build paths.
	/// </summary>
	public ResourceStore GetResourceStore(ResType resType, bool create)
	{
		ResourceStore value = null;
		m_AllResources.TryGetValue(resType, out value);
		if (value == null && create)
		{
			value = new ResourceStore();
			value.resType = resType;
			m_AllResources.Add(value.resType, value);
		}
		return value;
	}
	public void ReleaseResource(ResType resType, string resName)
	{
		ResourceStore resourceStore = GetResourceStore(resType, false);
		if (resourceStore != null)
		{
			resourceStore.ReleaseResource(resName);
		}
	}
	public ResourceState GetResourceState(ResType resType, string resName)
	{
		ResourceStore resourceStore = GetResourceStore(resType);
		if (resourceStore == null)
		{
			return null;
		}
		return resourceStore.GetResource(resName);
	}
	/// <summary>
	/// Returns null when the resource is missing, not loaded or not a GameObject; stamping the
	/// clone time keeps Temp resources cached for 30 seconds after the last clone.
	/// </summary>
	public UnityEngine.GameObject InstantiatePrefab(ResType resType, string resName, bool releaseResource = true)
	{
		ResourceState resourceState = GetResourceState(resType, resName);
		if (resourceState == null || null == resourceState.mResObj)
		{
			return null;
		}
		UnityEngine.GameObject gameObject = resourceState.mResObj as UnityEngine.GameObject;
		if (null == gameObject)
		{
			return null;
		}
		resourceState.mLastCloneTime = UnityEngine.Time.realtimeSinceStartup;
		UnityEngine.GameObject gameObject2 = UnityEngine.Object.Instantiate(gameObject) as UnityEngine.GameObject;
		return gameObject2;
	}
	public void removeAll()
	{
		m_AllResources.Clear();
	}
	private System.Collections.Generic.Dictionary<ResType, ResourceStore> m_AllResources;
}
