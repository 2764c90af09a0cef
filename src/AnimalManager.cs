/*
 * Keeps a single active animal and spawns it from pools. Awake registers three animal prefab pools
 * and a shadow prefab pool. These are attached to the PoolManager pools "Animal" and
 * "AnimalShadow", either in Start or lazily on first use. CreateAnimal picks a random animal
 * allowed for the appear type, places and initializes it, and remembers it in curAnimal.
 * DespawnAnimal clears curAnimal so the next animal can spawn. Shadows are spawned and returned
 * separately for each animal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Config;

public class AnimalManager : MonoBehaviour
{
    [HideInInspector]
    public static AnimalManager Instance = null;

    [HideInInspector]
    public SpawnPool animalSpawnPool;
    [HideInInspector]
    public SpawnPool animalShadow = null;

    /// <summary>
    /// Keys must equal ItemDefine.ItemType names, because CreateAnimal finds a pool through
    /// Enum.GetName of the chosen id.
    /// </summary>
    private Dictionary<string, PrefabPool> refabPool = new Dictionary<string, PrefabPool>();
    private PrefabPool refabShadowPool;

    private bool isAppear = false;

    /// <summary>
    /// Non-null while an animal is alive, which makes CreateAnimal return null.
    /// </summary>
    public Transform curAnimal;

    private void Awake()
    {
        Instance = this;
        refabPool.Add("AnimalMonkey",
            TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.EnvrionmentItem,
                (int)ItemDefine.ItemType.AnimalMonkey));
        refabPool.Add("AnimalRabbit",
            TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.EnvrionmentItem,
                (int)ItemDefine.ItemType.AnimalRabbit));
        refabPool.Add("AnimalPalmCivet",
            TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.EnvrionmentItem,
                (int)ItemDefine.ItemType.AnimalPalmCivet));

        // The shadow prefab pool is built from a Resources prefab rather than through
        // PrefabManager.
        refabShadowPool = new PrefabPool(Resources.Load<Transform>("Prefab/Character/Shadow/AnimalShadow"));
    }

    /// <summary>
    /// Takes the "Animal" pool only if it exists; CreateAnimal fetches it later otherwise.
    /// </summary>
    void Start()
    {
        if (PoolManager.Pools.ContainsKey("Animal"))
        {
            animalSpawnPool = PoolManager.Pools["Animal"];
            InitPools();
        }
        if (animalShadow == null)
        {
            animalShadow = PoolManager.Pools["AnimalShadow"];
            InitShadow();
        }

    }

    void Update()
    {
    }


    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Registers only prefab pools not yet in the spawn pool, so a repeated call adds no
    /// duplicates. Each pool preloads 2 instances and is capped at 5.
    /// </summary>
    void InitPools()
    {
        foreach (KeyValuePair<string, PrefabPool> entry in refabPool)
        {
            if (!animalSpawnPool._perPrefabPoolOptions.Contains(entry.Value))
            {
                entry.Value.preloadAmount = 2;
                entry.Value.limitInstance = true;
                entry.Value.limitAmount = 5;
                entry.Value.cullDespawned = true;
                entry.Value.cullAbove = 10;
                entry.Value.cullDelay = 5;
                entry.Value.cullMaxPerPass = 5;

                animalSpawnPool._perPrefabPoolOptions.Add(entry.Value);
                animalSpawnPool.CreatePrefabPool(entry.Value);
            }
        }
    }

    /// <summary>
    /// Same guard as InitPools, but capped at 2 shadows.
    /// </summary>
    void InitShadow()
    {
        if (!animalShadow._perPrefabPoolOptions.Contains(refabShadowPool))
        {
            refabShadowPool.preloadAmount = 2;
            refabShadowPool.limitInstance = true;
            refabShadowPool.limitAmount = 2;
            refabShadowPool.cullDespawned = true;
            refabShadowPool.cullAbove = 10;
            refabShadowPool.cullDelay = 5;
            refabShadowPool.cullMaxPerPass = 5;

            animalShadow._perPrefabPoolOptions.Add(refabShadowPool);
            animalShadow.CreatePrefabPool(refabShadowPool);
        }
    }

    /// <summary>
    /// Fetches the shadow pool on first use if Start has not already.
    /// </summary>
    public Transform CreateAnimalShadow()
    {
        Transform tran = null;
        if (animalShadow == null)
        {
            animalShadow = PoolManager.Pools["AnimalShadow"];
            InitShadow();
        }
        tran = this.animalShadow.Spawn(refabShadowPool.prefab);
        return tran;
    }

    public void DestoryAnimalShadow(Transform tran)
    {
        this.animalShadow.Despawn(tran, refabShadowPool, true, true);
    }

    /// <summary>
    /// Returns null if an animal is already alive or the appear type has no candidates (Watting and
    /// others). Example: Tree gives two ids, and Random.Range(0, 2) picks index 0 or 1.
    /// </summary>
    public Transform CreateAnimal(AnimalAppearType appearType, Transform borthPos)
    {
        if (curAnimal != null)
        {
            return null;
        }
        if (animalSpawnPool == null)
        {
            animalSpawnPool = PoolManager.Pools["Animal"];
            InitPools();
        }

        int[] items = null;
        switch (appearType)
        {
            case AnimalAppearType.Balloon:
            {
                items = new int[]
                {
                    (int) ItemDefine.ItemType.AnimalMonkey,
                    (int) ItemDefine.ItemType.AnimalRabbit,
                    (int) ItemDefine.ItemType.AnimalPalmCivet
                };
            }
                break;
            case AnimalAppearType.Tree:
            {
                items = new int[]
                {
                    (int) ItemDefine.ItemType.AnimalRabbit,
                    (int) ItemDefine.ItemType.AnimalPalmCivet
                };
            }
                break;
            case AnimalAppearType.Watting:
            {
            }
                break;
            default:
                break;
        }

        if (items == null || items.Length == 0)
        {
            return null;
        }

        int id = items[UnityEngine.Random.Range(0, (items.Length))];
        string itemName = System.Enum.GetName(typeof (ItemDefine.ItemType), id);
        Transform tran = this.animalSpawnPool.Spawn(refabPool[itemName].prefab);
		if(borthPos!=null)
		{
		    tran.position = borthPos.position;
		}
			
        // Resets the rotation to the prefab's.
        tran.localRotation = refabPool[itemName].prefab.localRotation;
        AnimalController animal = tran.gameObject.GetComponent<AnimalController>();
        // InitScript runs right after spawning, so the first Update sees fresh state.
        animal.InitScript(refabPool[itemName], id, appearType);
        tran.gameObject.name = refabPool[itemName].prefab.name;
        this.curAnimal = tran;
        return tran;
    }

    /// <summary>
    /// curAnimal is cleared before the instance returns to the pool.
    /// </summary>
    public void DespawnAnimal(Transform tran, PrefabPool pool)
    {
        this.curAnimal = null;
        isAppear = false;
        this.animalSpawnPool.Despawn(tran, pool, true, true);
    }
}
