using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The instances of one prefab inside a SpawnPool: the ones in use (spawned) and the ones kept
/// inactive for reuse (despawned). The options are set by the owner before
/// SpawnPool.CreatePrefabPool; PrefabManager keeps one PrefabPool per prefab for the whole game, so
/// the same object is handed to the pools of every run.
/// </summary>
public class PrefabPool
{
    public Transform prefab;
    public GameObject prefabGo;

    /// <summary>
    /// Instances made inactive as soon as the pool is created.
    /// </summary>
    public int preloadAmount = 1;

    /// <summary>
    /// With limitInstance, no more than limitAmount instances exist at once; a Spawn past the limit
    /// returns null.
    /// </summary>
    public bool limitInstance = false;
    public int limitAmount = 100;

    /// <summary>
    /// With cullDespawned, despawned instances above cullAbove are destroyed, cullMaxPerPass at a
    /// time, every cullDelay seconds.
    /// </summary>
    public bool cullDespawned = false;
    public int cullAbove = 50;
    public int cullDelay = 60;
    public int cullMaxPerPass = 5;

    /// <summary>
    /// The SpawnPool this was last created in.
    /// </summary>
    public SpawnPool spawnPool;

    private List<Transform> spawned = new List<Transform>();
    private List<Transform> despawned = new List<Transform>();
    private bool cullingActive = false;

    public PrefabPool(Transform prefab)
    {
        this.prefab = prefab;
        prefabGo = prefab.gameObject;
    }

    public int TotalCount
    {
        get { return spawned.Count + despawned.Count; }
    }

    public bool Contains(Transform instance)
    {
        return spawned.Contains(instance) || despawned.Contains(instance);
    }

    /// <summary>
    /// Binds the pool to a SpawnPool, which then holds its new instances. One PrefabPool can serve
    /// several SpawnPools of a scene (an item prefab is also an animal or a fly currency) and keeps
    /// one set of instances for them. When the SpawnPool before is gone, its instances went with
    /// its scene and the lists start empty. Instances are made up to preloadAmount.
    /// </summary>
    internal void Attach(SpawnPool pool)
    {
        if (spawnPool == null)
        {
            spawned.Clear();
            despawned.Clear();
            cullingActive = false;
        }
        spawnPool = pool;
        RemoveDestroyed();
        for (int i = TotalCount; i < preloadAmount; i++)
        {
            Transform inst = NewInstance(Vector3.zero, Quaternion.identity);
            inst.gameObject.SetActive(false);
            despawned.Add(inst);
        }
    }

    internal void Detach(SpawnPool pool)
    {
        if (!ReferenceEquals(spawnPool, pool))
        {
            return;
        }
        spawnPool = null;
        spawned.Clear();
        despawned.Clear();
        cullingActive = false;
    }

    /// <summary>
    /// Reuses the oldest despawned instance, or makes a new one.
    /// </summary>
    internal Transform SpawnInstance(Vector3 pos, Quaternion rot, bool setActive, bool sendMessage)
    {
        RemoveDestroyed();
        Transform inst;
        if (despawned.Count > 0)
        {
            inst = despawned[0];
            despawned.RemoveAt(0);
        }
        else
        {
            if (limitInstance && spawned.Count >= limitAmount)
            {
                Debug.LogWarning(string.Format("PrefabPool {0}: limit of {1} instances reached", prefab.name, limitAmount));
                return null;
            }
            inst = NewInstance(pos, rot);
        }
        spawned.Add(inst);
        inst.parent = spawnPool.transform;
        inst.position = pos;
        inst.rotation = rot;
        if (setActive)
        {
            inst.gameObject.SetActive(true);
        }
        if (sendMessage)
        {
            inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        }
        return inst;
    }

    /// <summary>
    /// OnDespawned is sent while the instance is still active, then it goes back under the pool.
    /// An instance already despawned is left as it is.
    /// </summary>
    internal void DespawnInstance(Transform inst, bool setInactive, bool sendMessage)
    {
        if (!spawned.Remove(inst))
        {
            if (despawned.Contains(inst))
            {
                return;
            }
        }
        despawned.Add(inst);
        if (sendMessage)
        {
            inst.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
        }
        if (spawnPool != null)
        {
            inst.parent = spawnPool.transform;
        }
        if (setInactive)
        {
            inst.gameObject.SetActive(false);
        }
        if (cullDespawned && !cullingActive && despawned.Count > cullAbove && spawnPool != null)
        {
            cullingActive = true;
            spawnPool.StartCoroutine(CullDespawned());
        }
    }

    private Transform NewInstance(Vector3 pos, Quaternion rot)
    {
        Transform inst = Object.Instantiate(prefab, pos, rot) as Transform;
        // The instance keeps the prefab's own name, which some items are recognised by.
        inst.name = prefab.name;
        inst.parent = spawnPool.transform;
        return inst;
    }

    /// <summary>
    /// Instances destroyed by their owners (a pet or mount destroyed with its scene object) leave
    /// the lists, so they count against no limit.
    /// </summary>
    private void RemoveDestroyed()
    {
        spawned.RemoveAll(t => t == null);
        despawned.RemoveAll(t => t == null);
    }

    private IEnumerator CullDespawned()
    {
        yield return new WaitForSeconds(cullDelay);
        while (despawned.Count > cullAbove)
        {
            for (int i = 0; i < cullMaxPerPass && despawned.Count > cullAbove; i++)
            {
                Transform inst = despawned[0];
                despawned.RemoveAt(0);
                if (inst != null)
                {
                    Object.Destroy(inst.gameObject);
                }
            }
            if (despawned.Count > cullAbove)
            {
                yield return new WaitForSeconds(cullDelay);
            }
        }
        cullingActive = false;
    }
}
