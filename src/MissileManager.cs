/*
 * Scene singleton that pools missile instances. Awake wraps missilePrefab and sets Instance, Start
 * registers it with an existing Missile spawn pool, and SpawnMissile and DepawnMissile take
 * instances from that pool and put them back.
 */
using UnityEngine;


public class MissileManager : MonoBehaviour
{
    public static MissileManager Instance = null;

    public GameObject missilePrefab;

    [HideInInspector]
    public SpawnPool missileSpawnPool;
    PrefabPool missilePrefabPool;


    [HideInInspector]
    public float speed = 14;
    [HideInInspector]
    public float collectDistance = 10; //为分鱼所设炸弹对玩家的限制距离 
    [HideInInspector]
    public float startDetectionDistance = 25; //炸弹启动的检测距离
  

    void Awake()
    {
        missilePrefabPool = new PrefabPool(missilePrefab.transform);
        Instance = this;
    }

    /// <summary>
    /// Adds the prefab pool with preloadAmount 0 and limitAmount 10 unless the pool already lists
    /// it. Without a pool named Missile, missileSpawnPool stays null.
    /// </summary>
    void Start()
    {
        if (PoolManager.Pools.ContainsKey("Missile"))
        {
            missileSpawnPool = PoolManager.Pools["Missile"];
            if (!missileSpawnPool._perPrefabPoolOptions.Contains(missilePrefabPool))
            {
                missilePrefabPool.preloadAmount = 0;
                missilePrefabPool.limitAmount = 10;
                missileSpawnPool._perPrefabPoolOptions.Add(missilePrefabPool);
                
                missileSpawnPool.CreatePrefabPool(missilePrefabPool);
            }
        }
    }

    void Update()
    {

    }

    void OnDestory()
    {
        Instance = null;
    }

    public Transform SpawnMissile()
    {
        Transform rocket = missileSpawnPool.Spawn(missilePrefabPool.prefab);
        return rocket;
    }

    public void DepawnMissile(Transform tran)
    {
        missileSpawnPool.Despawn(tran, missilePrefabPool, true, true);
    }


    /// <summary>
    /// Returns false only when the player's x exceeds value by at least collectDistance. Example:
    /// with the player at 30, value 15 gives a gap of 15 and false, value 25 gives 5 and true, and
    /// value 40 gives -10 and true.
    /// </summary>
    public bool isForwardPlayer(float value)
    {
        //value为待发射火箭的阈值
        float tempDis = GamePlayer.Instance.CacheTransform.position.x - value;
        if (Mathf.Abs(tempDis) >= collectDistance && tempDis > float.Epsilon)
        {
            return false;
        }
        return true;
    }
}
