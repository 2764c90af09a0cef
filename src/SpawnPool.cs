using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named group of PrefabPools. It registers itself in PoolManager.Pools when it wakes, under
/// poolName, or under its GameObject's name without "Pool" when poolName is empty, and leaves it
/// when destroyed. Spawned and despawned instances live under this transform.
/// </summary>
public class SpawnPool : MonoBehaviour
{
    public string poolName = "";

    /// <summary>
    /// Pool options the owners register; an owner adds its PrefabPool here and then calls
    /// CreatePrefabPool with it.
    /// </summary>
    public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

    private List<PrefabPool> _prefabPools = new List<PrefabPool>();

    /// <summary>
    /// The number of PrefabPools created in this pool, which is the options index of the next one
    /// when every option is created right after it is added.
    /// </summary>
    public int Count
    {
        get { return _prefabPools.Count; }
    }

    void Awake()
    {
        if (string.IsNullOrEmpty(poolName))
        {
            poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
        }
        PoolManager.Pools.Add(this);
    }

    void OnDestroy()
    {
        PoolManager.Pools.Remove(this);
        foreach (PrefabPool prefabPool in _prefabPools)
        {
            prefabPool.Detach(this);
        }
        _prefabPools.Clear();
    }

    /// <summary>
    /// A PrefabPool already created here is not created again.
    /// </summary>
    public void CreatePrefabPool(PrefabPool prefabPool)
    {
        if (_prefabPools.Contains(prefabPool))
        {
            return;
        }
        _prefabPools.Add(prefabPool);
        prefabPool.Attach(this);
    }

    public Transform Spawn(Transform prefab)
    {
        return Spawn(prefab, Vector3.zero, Quaternion.identity, true, true);
    }

    /// <summary>
    /// Spawns an instance of prefab at pos/rot, activated when setActive, with OnSpawned sent to it
    /// when sendMessage. A prefab with no PrefabPool here gets one. Returns null past the limit.
    /// </summary>
    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, bool setActive, bool sendMessage)
    {
        PrefabPool prefabPool = GetPrefabPool(prefab);
        if (prefabPool == null)
        {
            prefabPool = new PrefabPool(prefab);
            CreatePrefabPool(prefabPool);
        }
        return prefabPool.SpawnInstance(pos, rot, setActive, sendMessage);
    }

    public void Despawn(Transform instance, PrefabPool prefabPool)
    {
        Despawn(instance, prefabPool, true, true);
    }

    /// <summary>
    /// Returns instance to its PrefabPool: OnDespawned is sent when sendMessage, it goes back under
    /// the pool and is deactivated when setInactive. prefabPool may be null; the pool holding the
    /// instance is then looked up.
    /// </summary>
    public void Despawn(Transform instance, PrefabPool prefabPool, bool setInactive, bool sendMessage)
    {
        if (prefabPool == null || !prefabPool.Contains(instance))
        {
            prefabPool = FindPrefabPool(instance);
        }
        if (prefabPool == null)
        {
            Debug.LogWarning(string.Format("SpawnPool {0}: {1} was not spawned by a pool", poolName, instance.name));
            return;
        }
        prefabPool.DespawnInstance(instance, setInactive, sendMessage);
    }

    private PrefabPool GetPrefabPool(Transform prefab)
    {
        foreach (PrefabPool prefabPool in _prefabPools)
        {
            if (prefabPool.prefab == prefab)
            {
                return prefabPool;
            }
        }
        return null;
    }

    private PrefabPool FindPrefabPool(Transform instance)
    {
        foreach (PrefabPool prefabPool in _prefabPools)
        {
            if (prefabPool.Contains(instance))
            {
                return prefabPool;
            }
        }
        foreach (SpawnPool pool in PoolManager.Pools.All)
        {
            if (pool == this)
            {
                continue;
            }
            foreach (PrefabPool prefabPool in pool._prefabPools)
            {
                if (prefabPool.Contains(instance))
                {
                    return prefabPool;
                }
            }
        }
        return null;
    }
}
