/*
 * Spawns pooled track-block models by prefab path and returns them to the same pool.
 * SetTrackBlockModel fetches the path-to-prefab dictionary and the "TrackBlock" spawn pool on
 * first use and keeps both in static fields for later calls. DestroySelf hands the object back to
 * that pool, and does nothing if no model has been spawned yet.
 */
using System.Collections.Generic;
using UnityEngine;
class DynamicBlock : SpawnBase
{
    public static SpawnPool trackBlockModelPool;
    public static Dictionary<string, PrefabPool> load_prefabs = null;
    public static GameObject SetTrackBlockModel(string fullPath)
    {
        PrefabPool prefabPool = null;
        Transform t = null;
        if (load_prefabs == null)
        {
            load_prefabs = TSingleton<PrefabManager>.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.TrackBlock);
        }
        // An unknown path leaves prefabPool null, so the method returns null instead of spawning.
        if (load_prefabs.ContainsKey(fullPath))
        {
            prefabPool = load_prefabs[fullPath];
        }
        if (prefabPool == null)
        {
            return null;
        }
        if (trackBlockModelPool == null)
        {
            trackBlockModelPool = PoolManager.Pools["TrackBlock"];
        }
        t = trackBlockModelPool.Spawn(prefabPool.prefab, Vector3.zero, Quaternion.identity, true, true);
        return t.gameObject;
    }
    public override void DestroySelf()
    {
        if (trackBlockModelPool != null)
        {
            // Moves the object under the pool's transform before despawning it.
            if (transform.parent != trackBlockModelPool.transform)
            {
                transform.parent = trackBlockModelPool.transform;
            }
            trackBlockModelPool.Despawn(transform, prefabPool, true, true);
        }
    }
}
