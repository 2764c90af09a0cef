/*
 * Spawns one mount from a pooled prefab, seats the player mesh on it, and later returns both to
 * where they were. createMount re-reads the player mesh and builds the pool on first use, then
 * runs init on the mount before its fields are read. removeMount depends on the mount and mesh
 * that createMount set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MountManager : TSingleton<MountManager>
{
    public Transform playerMesh;
    public Animation playerAni;

    SpawnPool mountSpawnpool;
    List<PrefabPool> mountPrefabPoolList;

    private MountBase Mount;

    public MountManager()
    {
    }

    public void init()
    {
        playerMesh = GamePlayer.Instance.playerMesh;
        playerAni = playerMesh.GetComponent<Animation>();

        initPool();
    }

    public void initPool()
    {
        // The pool is created and filled only once per process; later calls skip this block.
        if (!PoolManager.Pools.ContainsKey(MountDefine.ITEM_BLOCK_POOL_NAME))
        {
            PoolManager.Pools.Create(MountDefine.ITEM_BLOCK_POOL_NAME);
            mountSpawnpool = PoolManager.Pools[MountDefine.ITEM_BLOCK_POOL_NAME];

            mountPrefabPoolList = new List<PrefabPool>();
            mountPrefabPoolList.AddRange(TSingleton<PrefabManager>.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.Mount).Values);
            foreach (PrefabPool mountPrefabPool in mountPrefabPoolList)
            {
                if (!mountSpawnpool._perPrefabPoolOptions.Contains(mountPrefabPool))
                {
                    // No preloading, at most one live instance per mount prefab, and despawned
                    // instances are kept rather than culled.
                    mountPrefabPool.preloadAmount = 0;
                    mountPrefabPool.limitInstance = true;
                    mountPrefabPool.limitAmount = 1;
                    mountPrefabPool.cullDespawned = false;
                    mountSpawnpool._perPrefabPoolOptions.Add(mountPrefabPool);
                    mountSpawnpool.CreatePrefabPool(mountPrefabPool);
                }
            }

        }
    }

    public MountBase createMount(int mountId)
    {
        init();

        PrefabPool prefabPool = TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.Mount, mountId);
        GameObject instGo = mountSpawnpool.Spawn(prefabPool.prefab).gameObject;

        // The 90 degree yaw is set before parenting, and assigning a parent keeps the world
        // rotation.
        instGo.transform.eulerAngles = new Vector3(0, 90, 0);
        Mount = instGo.GetComponent<MountBase>();
        // init must run here because it sets palyerOnMountPrefabName and CreateEffect, which are
        // used below.
        Mount.init();

        GameObject playerAniGo = Resources.Load("Prefab/Mount/" + Mount.palyerOnMountPrefabName) as GameObject;
        // The player-on-mount clips are loaded from Resources and added to the player mesh's
        // Animation through AnimationManager.
        TSingleton<AnimationManager>.Instance.AddAnimation(playerMesh.gameObject, playerAniGo);

        //mount add player with mount
        instGo.transform.parent = GamePlayer.Instance.transform;
        instGo.transform.localPosition = Vector3.zero;

        this.playEffect(Mount.CreateEffect);

        // player add mount
        GameObject playerLocatgionGo = CoreUtility.findGameObject(Mount.gameObject, "location");
        // The mesh is parented to the mount's "location" child so it rides along with the mount.
        playerMesh.transform.parent = playerLocatgionGo.transform;
        playerMesh.transform.localPosition = Vector3.zero;

        Mount.PlayAnimation("run");
        return Mount;
    }

    public void removeMount(int mountId)
    {
        // Puts the mesh back under GamePlayer with zero local offset and rotation, undoing the
        // seating done in createMount.
        playerMesh.transform.parent = GamePlayer.Instance.transform;
        playerMesh.transform.localPosition = Vector3.zero;
        playerMesh.transform.localEulerAngles = Vector3.zero;

        this.playEffect(Mount.RemoveEffect);

        // mountId must name the prefab that was spawned, because its pool receives the despawned
        // instance.
        PrefabPool prefabPool = TSingleton<PrefabManager>.Instance.GetPrefabPool(PrefabManager.PrefabType.Mount, mountId);
        mountSpawnpool.Despawn(Mount.transform, prefabPool, true, true);
        Mount = null;
    }

    private void playEffect(ParticleSystem Effect)
    {
        TSingletonM<EffectPlayDeposit>.Instance.Play(Effect);
    }
}
