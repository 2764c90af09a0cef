/*
 * Pooled effect object. AttachEffectUnit resolves an effect id to a prefab path through
 * PrefabManager, spawns that prefab from the shared FullScreenEffect SpawnPool, and makes sure the
 * spawned object carries an EffectUnit. LoadResource registers each non-null effect PrefabPool
 * with that spawn pool. The static load_prefabs and effectUnitPool are filled on first use and
 * shared by all units.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Config;

class EffectUnit : SpawnBase
{
	public const string CLASS_NAME = "EffectUnit";

	/// <summary>
	/// Effect prefab pools keyed by full prefab path; fetched once from PrefabManager and reused
	/// afterwards.
	/// </summary>
	public static Dictionary<string, PrefabPool> load_prefabs;

	public static SpawnPool effectUnitPool = null;

	public Transform Cachetransfrom;

	private int id;

	public int Id
	{
		get { return id; }
		set { }
	}

	void Awake()
	{
		// The transform is cached once so that despawning can hand it straight to the pool.
		Cachetransfrom = gameObject.transform;
	}

	public static void LoadResource()
	{
		SpawnPool pool = PoolManager.Pools[EffectDefine.EFFECT_POOL_NAME];
		Dictionary<string, PrefabPool> prefabPools = PrefabManager.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.Effect);
		// A missing or empty set of effect prefab pools leaves the spawn pool unchanged.
		if (prefabPools == null || prefabPools.Count == 0)
		{
			return;
		}
		foreach (PrefabPool prefabPool in prefabPools.Values)
		{
			if (prefabPool != null)
			{
				pool.CreatePrefabPool(prefabPool);
			}
		}
	}

	public void SetUnitData(int id)
	{
		ParticleEffectsConfig config = ConfigManager.GetParticleEffectsConfig(id);
	}

	public static EffectUnit AttachEffectUnit(int id)
	{
		EffectUnit unit = null;
		// An id with no registered path fails here, logs an error and returns null.
		string fullPath = PrefabManager.Instance.GetFullPathWithId(PrefabManager.PrefabType.Effect, id);
		if (string.IsNullOrEmpty(fullPath))
		{
			Log.Error("EffectUnit-> AttachEffectUnit Failed,fullPath is null,effectId = " + id);
			return null;
		}
		GameObject go = AttachEffectUnitMesh(fullPath);
		if (go == null)
		{
			Log.Error("EffectUnit-> AttachEffectUnit Failed,AttachEffectUnitMesh null,effectId = " + id);
			return null;
		}
		unit = go.GetComponent<EffectUnit>();
		// A prefab without the component gets one added at spawn time, so a successful spawn
		// returns an EffectUnit.
		if (unit == null)
		{
			unit = go.AddComponent<EffectUnit>();
		}
		unit.SetUnitData(id);
		return unit;
	}

	public static GameObject AttachEffectUnitMesh(string fullPath)
	{
		if (string.IsNullOrEmpty(fullPath))
		{
			Log.Error("EffectUnit-> AttachEffectUnitMesh Failed,fullPaht is null!");
			return null;
		}
		PrefabPool prefabPool = null;
		Transform spawned = null;
		if (load_prefabs == null)
		{
			load_prefabs = PrefabManager.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.Effect);
		}
		// A path that is missing from the dictionary leaves prefabPool null, and the method
		// returns null without logging.
		if (load_prefabs.ContainsKey(fullPath))
		{
			prefabPool = load_prefabs[fullPath];
		}
		if (prefabPool == null)
		{
			return null;
		}
		if (effectUnitPool == null)
		{
			effectUnitPool = PoolManager.Pools[EffectDefine.EFFECT_POOL_NAME];
		}
		// Spawns at the world origin with no rotation; callers need to move the returned object to
		// where the effect belongs.
		spawned = effectUnitPool.Spawn(prefabPool.prefab, Vector3.zero, Quaternion.identity, true, true);
		if (spawned == null)
		{
			Log.Error("EffectUnit-> AttachEffectUnitMesh Failed, Spawn Failed!");
			return null;
		}
		return spawned.gameObject;
	}

	public float GetEffectDuration()
	{
		ParticleEffectsConfig config = ConfigManager.GetParticleEffectsConfig(id);
		// Looping effects and unknown ids report 0, so 0 means no fixed length; otherwise the
		// configured duration is returned.
		if (config != null && !config.IsLoop())
		{
			return config.duration;
		}
		return 0f;
	}

	public override void OnDespawned()
	{
		base.OnDespawned();
	}

	public override void OnSpawned()
	{
		base.OnSpawned();
	}

	public override void DestroySelf()
	{
		base.DestroySelf();
		// The object is returned to the shared pool only after that pool has been fetched by an
		// earlier spawn.
		if (effectUnitPool != null)
		{
			effectUnitPool.Despawn(Cachetransfrom, prefabPool, true, true);
		}
	}
}
