using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The SpawnPools by name (PoolManager.Pools). Pools placed in a scene add themselves when they
/// wake and leave when destroyed; Create makes a new one at run time. A destroyed pool counts as
/// absent.
/// </summary>
public class SpawnPoolsDic
{
    private Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

    /// <summary>
    /// Throws KeyNotFoundException when no live pool has that name.
    /// </summary>
    public SpawnPool this[string key]
    {
        get
        {
            SpawnPool pool = null;
            if (!_pools.TryGetValue(key, out pool) || pool == null)
            {
                throw new KeyNotFoundException(string.Format("A Pool with the name '{0}' not found. Pools={1}", key, string.Join(", ", new List<string>(_pools.Keys).ToArray())));
            }
            return pool;
        }
    }

    public bool ContainsKey(string poolName)
    {
        SpawnPool pool = null;
        return _pools.TryGetValue(poolName, out pool) && pool != null;
    }

    /// <summary>
    /// Makes a GameObject "&lt;poolName&gt;Pool" with a SpawnPool, which registers itself as poolName.
    /// </summary>
    public SpawnPool Create(string poolName)
    {
        GameObject owner = new GameObject(poolName + "Pool");
        return owner.AddComponent<SpawnPool>();
    }

    /// <summary>
    /// A pool of a scene loaded again replaces the old one of the same name, which may not be
    /// destroyed yet.
    /// </summary>
    internal void Add(SpawnPool pool)
    {
        _pools[pool.poolName] = pool;
    }

    internal void Remove(SpawnPool pool)
    {
        SpawnPool current = null;
        if (_pools.TryGetValue(pool.poolName, out current) && ReferenceEquals(current, pool))
        {
            _pools.Remove(pool.poolName);
        }
    }

    internal IEnumerable<SpawnPool> All
    {
        get
        {
            foreach (SpawnPool pool in new List<SpawnPool>(_pools.Values))
            {
                if (pool != null)
                {
                    yield return pool;
                }
            }
        }
    }
}
