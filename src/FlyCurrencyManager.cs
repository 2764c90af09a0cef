/*
 * Singleton that supplies FlyCurrency instances from the "FlyCurrency" spawn pool, registering
 * prefab 5007's pool with preload and culling settings on Awake if that pool lacks it.
 * CreateFlyCurrency spawns an instance and calls InitPosition on it; DespawnFlyCurrency returns an
 * instance to the pool.
 */
using System;
using UnityEngine;

public class FlyCurrencyManager : MonoBehaviour
{
    [HideInInspector]
    public static FlyCurrencyManager Instance = null;
    [HideInInspector]
    public SpawnPool spawnPool;

    PrefabPool refabPool;

    void Awake()
    {
        // Instance is valid only between Awake and OnDestroy, and FlyCurrency calls it from Update
        // and its trigger handler.
        Instance = this;
        spawnPool = PoolManager.Pools["FlyCurrency"];
        refabPool = PrefabManager.Instance.GetPrefabPool(PrefabManager.PrefabType.EnvrionmentItem, 5007);
		if (spawnPool._perPrefabPoolOptions.Contains(refabPool) == false) {
			refabPool.preloadAmount = 5;
			refabPool.limitInstance = false;
			refabPool.cullDespawned = true;
			refabPool.cullAbove = 10;
			refabPool.cullDelay = 5;
			refabPool.cullMaxPerPass = 5;
			spawnPool._perPrefabPoolOptions.Add(refabPool);
			
			spawnPool.CreatePrefabPool(spawnPool._perPrefabPoolOptions[spawnPool.Count]);
		}
    }
    void OnDestroy()
    {
        Instance = null;
    }

    public Transform CreateFlyCurrency(Vector3 v)
    {
        Transform trans = spawnPool.Spawn(refabPool.prefab);
        trans.GetComponent<FlyCurrency>().InitPosition(v);
        return trans;
    }

	public void DespawnFlyCurrency(Transform transform)
    {
        spawnPool.Despawn(transform, refabPool, true, true);
    }
}
