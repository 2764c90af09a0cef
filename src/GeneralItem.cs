/*
 * Runs each pickup, coin, obstacle, food, prop and gate placed on the track as a pooled component
 * that reacts when the player comes near or touches it. The static side keeps one ItemStorage per
 * general item type, a cached dictionary of prefab pools keyed by full path, and the "Item" spawn
 * pool. AttachGeneralItem uses these to spawn an item by config id, fill in its type, id and name,
 * and register it in storage. Each instance finds its child objects in Awake and its animation,
 * colliders and particle effects in Start. Each Update it measures the player's forward distance
 * to run type-specific warnings and auto-collect movement. OnTriggerEnter dispatches player or AI
 * contact by general type and usually ends in DestroySelf, which returns the object to the pool;
 * OnSpawned and OnDespawned reset the per-spawn latches between uses.
 */
using Assets.Scripts.Character;
using Assets.Scripts.Config;
using Assets.Scripts.Effect;
using Assets.Scripts.Record;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extends SpawnBase; the OnSpawned, OnDespawned and DestroySelf overrides below each call into the
/// base version, so pool bookkeeping stays with SpawnBase while this class only resets its own
/// flags.
/// </summary>
class GeneralItem : SpawnBase
{
    //Item Depend
    public const string CLASS_NAME = "GeneralItem";
    public const float COINS_DIAPPEAR_DISTANCE = -20.0f;
    /// <summary>
    /// Coins, copper coins and silver coins start their frame animation once their forward distance
    /// to the player falls between 0 and this value.
    /// </summary>
    public const float COINS_FLASH_DISTACNE = 20f;
    public const float NAIL_FLASH_DISTANCE = 8f;
    /// <summary>
    /// Shared range for several reactions: the censer warning, the card animation on one teapot id,
    /// slowing the player near transfer gates, and the distance behind the player at which a
    /// missile is removed.
    /// </summary>
    public const float DOLPHIN_ANIM_DISTANCE = 20f;

    /// <summary>
    /// Set from the config type by AttachGeneralItem or directly by Instantiate; Reset puts it back
    /// to None.
    /// </summary>
    public ItemDefine.ItemType itemType;       // what type the item is.
    public int itemId;                         //配置表Id
    /// <summary>
    /// Declared as a field, this hides the inherited Object.name, so assigning the config name here
    /// leaves the GameObject's own name unchanged; Update compares this field against a config
    /// name.
    /// </summary>
    public string name;

    /// <summary>
    /// Cleared by both Reset and OnDespawned, so a reused object never keeps the block of its
    /// previous spawn.
    /// </summary>
    public TrackBlock RelyTrackBlock;          // Which track block this item spawn in.

    /// <summary>
    /// When set, Hide forwards to this parent and most destroy paths destroy the parent instead of
    /// this object, so a compound item is removed as one unit.
    /// </summary>
    public GeneralItem parentGeneralItem;
    /// <summary>
    /// Filled in Start from the first Animation in the children when not assigned beforehand.
    /// </summary>
    public Animation anim;

    
    public Vector3 rotateAxis = Vector3.up;    // Local item rotation that operates around this axis
    public float angularVelocity = 0f;         // In rotation, here represent localRotation angularVelocity
    /// <summary>
    /// Reset sets this back to zero; the prop effect strength comes from the item config instead.
    /// </summary>
    public float value = 0f;                   // Item effect value;
    /// <summary>
    /// Cleared on every spawn and every Reset.
    /// </summary>
    public bool isCombo = false;               // Item associated with combo.
    public bool isEffect = false;              //是否有特效
    public GameObject effectObj;
    /// <summary>
    /// One slot per ItemEffectType value from 0 to 11, filled by FillItemEffect; PlayEffect indexes
    /// it by the enum's integer value, so an effect type of 12 or more would index past the end and
    /// throw.
    /// </summary>
    protected  ParticleSystem[] effectArray=new ParticleSystem[12];

    /// <summary>
    /// Found in Awake from a child named "Shadow" unless assigned beforehand; Reset sets it to
    /// null.
    /// </summary>
    public GameObject shadow = null;           // Item shadow, if existed.
    public GameObject meshObj = null;          // Item meshObj, if existed.
    /// <summary>
    /// Written only by SetShadowEnabled after the collection and quality checks.
    /// </summary>
    private bool isShadowEnable = true;        // If item shadow is enable

    private bool isAnimationPostCollection = false;

    /// <summary>
    /// When true, SetShadowEnabled forces the shadow off; Reset clears it.
    /// </summary>
    private bool hasBeenCollection = false;
    /// <summary>
    /// Latched on by CheckPlayer once auto-collect range is reached and read by MoveItem each
    /// frame; cleared on player contact and when a coin is destroyed.
    /// </summary>
    private bool isMoveItem= false;            //是否现在走近玩家
    /// <summary>
    /// Once set, CheckPlayer stops testing this item, so an item the player has passed never starts
    /// moving toward them.
    /// </summary>
    private bool isBehindPlayer = false;
    /// <summary>
    /// Straight-line radius around the player's geometric centre at which auto-collect starts
    /// pulling the item.
    /// </summary>
    private readonly float startCheckItemDistance = 15.0f;
    /// <summary>
    /// Units per second the item moves toward the player; at 60 frames per second that is 0.75
    /// units per frame.
    /// </summary>
    private readonly float itemMoveVelocityX=45f;
    /// <summary>
    /// Forward distance at which a stove turns on its effect object.
    /// </summary>
    private readonly float flashDistance = 8f;
    private readonly float GoldFalshDistance = 4f;

    // Cache the item's Renderer, to improve the performance when operate renderer.
    private Renderer[] cacheRenderer = null;
    /// <summary>
    /// Assigned in both Awake and Start, so it is available before any other method of this
    /// instance runs.
    /// </summary>
    private Transform cacheTransform = null;

    public Transform CacheTransform
    {
        get { return cacheTransform; }
    }

    /// <summary>
    /// Collected in Start and toggled together by Hide.
    /// </summary>
    private Collider[] colliders;

    /// <summary>
    /// Played once in Start when not None.
    /// </summary>
    public AudioController.AudioType audioType = AudioController.AudioType.None;
    private bool teapotJumpIsFirst = false;
    /// <summary>
    /// Set when the player dies from a DieObstacle.
    /// </summary>
    private bool deathIsFirst = false;                  //是否第一次被acc吞
    /// <summary>
    /// Makes FlashCoin run once per spawn; OnSpawned clears it.
    /// </summary>
    private bool isFlash = false;
    /// <summary>
    /// Latch for the censer's one-time expand animation; Reset and OnDespawned clear it.
    /// </summary>
    private bool isPlaydolphin_change_big = false;
    /// <summary>
    /// Template cloned when a heavy enough player smashes a door in the weight-control style; the
    /// clone is not parented or removed here.
    /// </summary>
    public GameObject weightDoorBreakEffect = null;     //大体重门碎裂特效
    /// <summary>
    /// Template cloned instead of the break effect when the player's weight is below the target,
    /// just before the player is killed.
    /// </summary>
    public GameObject weightDoorShakeEffect = null;     //大体重门抖动特效
    /// <summary>
    /// Latch so the card animation on the one teapot id plays once per use; Reset and OnDespawned
    /// clear it.
    /// </summary>
    private bool isTalpaPlayOutAnim = false;
    /// <summary>
    /// The first noodle contact after spawning plays the parent's drop animation and clears this;
    /// later contacts see false and zero itemId instead.
    /// </summary>
    private bool isNoodleEnable = true;                 //面是否可以吃，防止重复
    /// <summary>
    /// Set on player contact; the pending MarkManager.catchItem report is flushed on the next
    /// Update, or by OnDespawned or DestroySelf if they come first, and cleared each time, so one
    /// contact is reported once.
    /// </summary>
    private bool isTouchPlayer=false;
    /// <summary>
    /// Set by DestroySelf and cleared by OnSpawned, so a second DestroySelf in the same life does
    /// not despawn the object twice.
    /// </summary>
    private bool isHaveDespawn = false;

    private GameObject cacheGameObject;
    public GameObject CacheGameObject
    {
        get { return cacheGameObject; }
    }

    /// <summary>
    /// Uses inspector values when present and otherwise looks for direct children named "Effect",
    /// "Shadow" and "Mesh"; a missing child leaves the field null and the matching feature is
    /// skipped later.
    /// </summary>
    void Awake()
    {
        if (effectObj == null)
        {
            Transform trans = this.transform.FindChild("Effect");
            if (trans != null)
                effectObj = trans.gameObject;
        }
        if (shadow == null)
        {
            Transform trans = this.transform.FindChild("Shadow");
            if (trans != null)
                shadow = trans.gameObject;
        }
        if (meshObj == null)
        {
            Transform trans = this.transform.FindChild("Mesh");
            if (trans != null)
                meshObj = trans.gameObject;
        }
        cacheGameObject = gameObject;
        cacheTransform = gameObject.transform;

        // GetComponentsInChildren skips inactive children by default, so renderers under an object
        // inactive at Awake are not in the cache used by SetLayerMask.
        if (cacheRenderer == null && cacheTransform != null)
        {
            cacheRenderer = cacheTransform.GetComponentsInChildren<Renderer>();
        }

        // The masks are static, so only the first item to wake up computes them.
        if (!isInitLayer)
        {
            InitGeneralItemLayer();
        }
    }

    /// <summary>
    /// The value 0 means not computed yet; the first read maps the current itemType and stores the
    /// result, and later changes to itemType do not update it.
    /// </summary>
    private ItemDefine.ItemGeneralType itemGeneralItem = 0;

    // This item's general type.
    public ItemDefine.ItemGeneralType GeneralItemType
    {
        get
        {
            if (itemGeneralItem == 0)
            {
                itemGeneralItem = ItemDefine.GetGeneralItemType(itemType);
            }
            return itemGeneralItem;
        }
    }

    // The distance with player.
    private float distanceWithPlayer = 0.0f;

    /// <summary>
    /// -1 sets every bit; InitGeneralItemLayer replaces the three obstacle masks with single-layer
    /// bits.
    /// </summary>
    private static UnityEngine.LayerMask defaultLayerMask = -1;
    private static UnityEngine.LayerMask skyBoxLayerMask = -1;
    private static UnityEngine.LayerMask uiLayerMask = -1;
    private static UnityEngine.LayerMask itemLayerMask = -1;
    private static UnityEngine.LayerMask obstacleLeftLayerMask = -1;
    private static UnityEngine.LayerMask obstacleTopLayerMask = -1;
    private static UnityEngine.LayerMask obstacleBottomLayerMask = -1;

    // Item rotate delta rotation.
    private static Quaternion deltaRotation = Quaternion.Euler(new Vector3(0f, -300f, 0f) * 0.0333f);
    private static bool isInitLayer = false;

    /// <summary>
    /// Keyed by general type and filled by InitItemStorage; AddItemToStorage fails for any type
    /// with no entry.
    /// </summary>
    public static Dictionary<ItemDefine.ItemGeneralType, ItemStorage> itemStorageDic = new Dictionary<ItemDefine.ItemGeneralType, ItemStorage>();

    /// <summary>
    /// The first call creates storages for general type values 1 through 10; later calls keep those
    /// same storages and only empty them, so the set of keys never changes after the first call.
    /// </summary>
    public static void InitItemStorage()
    {
        if (itemStorageDic.Count == 0)
        {
            for (int i = 1; i < 11; i++)
            {
                itemStorageDic.Add((ItemDefine.ItemGeneralType)i, ItemStorage.CreateItemStorage((ItemDefine.ItemGeneralType)i));
            }
        }
        else
        {
            foreach (var item in itemStorageDic.Values)
            {
                if (item != null)
                {
                    item.ClearAll();
                }
            }
        }
    }

    /// <summary>
    /// Maps the config id to its item type and then to its general type to choose the storage. It
    /// returns false when the id has no config or InitItemStorage has not created that storage; for
    /// example, calling it before InitItemStorage finds an empty dictionary and logs the error.
    /// </summary>
    public static bool AddItemToStorage(int id, int num = 1)
    {
        ItemConfig itemConfig = ConfigManager.GetItemConfig(id);
        if (itemConfig == null)
        {
            return false;
        }
        ItemDefine.ItemGeneralType iGType = ItemDefine.GetGeneralItemType((ItemDefine.ItemType)itemConfig.type);
        if (itemStorageDic.ContainsKey(iGType))
        {
            return itemStorageDic[iGType].AddItem(id, num);
        }
        Log.Error("GeneralItem--> Add Item To ItemStorage Error, StorageItemDic didn't have ItemGeneralType:" + iGType, new object[0]);
        return false;
    }

    /// <summary>
    /// Returns null when no storage exists for the type, since TryGetValue leaves the out value at
    /// its default.
    /// </summary>
    public static ItemStorage GetItemStorage(ItemDefine.ItemGeneralType iGType)
    {
        ItemStorage retStorage = null;
        itemStorageDic.TryGetValue(iGType, out retStorage);
        return retStorage;
    }

    /// <summary>
    /// Unity runs Start after Awake and before the first Update. Colliders and effect particle
    /// systems are gathered only here, so a Hide or PlayEffect call made between AddComponent and
    /// Start finds nothing to act on; the Reset that Instantiate calls right after AddComponent is
    /// such a case.
    /// </summary>
    void Start()
    {
        cacheTransform = gameObject.transform;
        cacheGameObject = gameObject;
        if (anim == null)
        {
            anim = cacheGameObject.GetComponentInChildren<Animation>();
        }
        colliders = cacheGameObject.GetComponentsInChildren<Collider>();
        FillItemEffect();
        // Shows the aperture effect as soon as the item appears.
        PlayEffect(ItemEffectType.Aperture, true);                            //打开UI特效
        if (audioType != AudioController.AudioType.None)
        {
            AudioController.Instance.Play(audioType);
        }
    }

    /// <summary>
    /// The pending touch report is flushed before the pause and death checks, so a catch still
    /// reaches MarkManager while the game is paused or the player is dead.
    /// </summary>
    void Update()
    {
        if (isTouchPlayer)
        {
            TSingleton<MarkManager>.Instance.catchItem(itemType, itemId);
            isTouchPlayer = false;
        }
        if (GameController.Instance == null || GameController.Instance.IsPause || !enabled) return;

        if (GamePlayer.Instance.IsPlayerInStatus(GamePlayer.PlayerStatus.Dead))
        {
            return;
        }

        // CheckPlayer runs before MoveItem, so an item latched into auto-collect moves in the same
        // frame.
        CheckPlayer();
        MoveItem();
        CheckFlashCoin();
        if (itemType == ItemDefine.ItemType.Stove) //特效
        {
            // Only a forward distance in the range (0, 8] turns the effect on; nothing here turns
            // it off again, so once lit it stays lit for the rest of that spawn.
            distanceWithPlayer = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, cacheTransform.position, GamePlayer.Instance.currentDirection);
            if (effectObj != null && !effectObj.activeSelf && distanceWithPlayer > 0 && distanceWithPlayer <= flashDistance)
            {
                effectObj.SetActive(true);
            }
        }
        else if(itemType == ItemDefine.ItemType.Censer)              //熏香预警动作
        {
            
            distanceWithPlayer = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, cacheTransform.position, GamePlayer.Instance.currentDirection);
            // Once the censer is within 20 units ahead, plays "expand" once and queues "idle2"
            // after that clip's length, for example 1.2 s later for a 1.2 s clip, together with
            // the sound and the bomb effect.
            if (distanceWithPlayer > 0 && distanceWithPlayer <= DOLPHIN_ANIM_DISTANCE)
            {
                
                if (anim != null && ! isPlaydolphin_change_big)
                {
                    AnimationClip amim = anim.GetClip("expand");
                    if (amim != null)
                    {
                        isPlaydolphin_change_big = true;
                        StartCoroutine(PlayAmim("expand"));
                        StartCoroutine(PlayAmim("idle2",amim.length));
                        AudioController.Instance.Play(AudioController.AudioType.dolphinBoom);
                        PlayEffect(ItemEffectType.HT_Bomb, true);
                    }
                }
            }
        }
        else if (itemType == ItemDefine.ItemType.Stove)                //蜗牛特效
        {
            if (name == "蜗牛")
            {
                AudioController.Instance.Play(AudioController.AudioType.SnailElectric);
                PlayEffect(ItemEffectType.HT_Bomb, true);
            }
        }
        else if (itemType == ItemDefine.ItemType.Teapot)              //塔罗牌动作
        {
            // The latch is set before the clip lookup, so an item without an "out" clip does not
            // retry the lookup every frame.
            if (itemId == 4108) // fortune telling
            {
                distanceWithPlayer = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, cacheTransform.position, GamePlayer.Instance.currentDirection);
                if (distanceWithPlayer > 0 && distanceWithPlayer < DOLPHIN_ANIM_DISTANCE)
                {
                    if (!isTalpaPlayOutAnim)
                    {
                        isTalpaPlayOutAnim = true;
                        AnimationClip amim = anim.GetClip("out");
                        if (amim != null)
                        {
                            StartCoroutine(PlayAmim("out"));
                            StartCoroutine(PlayAmim("idle", amim.length));
                        }
                    }
                }
            }
        }
        else if (itemType == ItemDefine.ItemType.Missile)
        {
            // Compares raw x positions, not the running direction: with the player at x 130 and
            // the missile at x 105 the gap is 25, which is more than 20, so the missile is
            // destroyed.
            if (GamePlayer.Instance.Position.x - base.transform.position.x > DOLPHIN_ANIM_DISTANCE)     //导弹消除机制
            {
                DestroySelf();
            }
        }
        else if (itemType == ItemDefine.ItemType.AwardTransferGate || itemType == ItemDefine.ItemType.BossTransferGate)     //传送门，穿过传送门将减速
        {
            // Runs every frame while the gate is within 20 units ahead, so flying or sprinting is
            // cleared repeatedly until the player passes it.
            distanceWithPlayer = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, cacheTransform.position, GamePlayer.Instance.currentDirection);
            if (distanceWithPlayer > 0 && distanceWithPlayer <= DOLPHIN_ANIM_DISTANCE)
            {
                GamePlayer.Instance.ClearFlyOrSprintStatus();
            }
        }
    }







    /// <summary>
    /// Lazily caches the environment-item prefab dictionary and the "Item" spawn pool in statics,
    /// then spawns the pooled prefab at the origin with no rotation; the caller sets the position.
    /// Returns null when no prefab pool exists for the path.
    /// </summary>
    public static GameObject AttachGeneralItemMesh(string fullPath)
    {
        PrefabPool prefabPool = null;
        Transform currencyTransform = null;
        
        if (load_prefabs == null)
        {
            load_prefabs = TSingleton<PrefabManager>.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.EnvrionmentItem);
        }
        load_prefabs.TryGetValue(fullPath, out prefabPool);

        if (prefabPool == null)
        {
            return null;
        }
        if (itemSpawnPool == null)
        {
            itemSpawnPool = PoolManager.Pools["Item"];
        }

        
        currencyTransform = itemSpawnPool.Spawn(prefabPool.prefab, Vector3.zero, Quaternion.identity, true, true);

        return currencyTransform.gameObject;
    }

    /// <summary>
    /// Each mask is one bit at the named layer's index; if a name is not defined, NameToLayer gives
    /// -1, and in C# 1 &lt;&lt; -1 shifts by 31, setting only the top bit.
    /// </summary>
    private void InitGeneralItemLayer()
    {
        obstacleBottomLayerMask = 1 << LayerMask.NameToLayer("ObstacleBottom");
        obstacleTopLayerMask = 1 << LayerMask.NameToLayer("ObstacleTop");
        obstacleLeftLayerMask = 1 << LayerMask.NameToLayer("ObstacleLeft");
        isInitLayer = true;
    }
    /// <summary>
    /// Runs only for the three coin types and starts the flash when the forward distance is in (0,
    /// 20).
    /// </summary>
    private void CheckFlashCoin()
    {
        if (itemType == ItemDefine.ItemType.Coins || itemType == ItemDefine.ItemType.CopperCoins || itemType == ItemDefine.ItemType.SliverCoins)
        {
            float curDistanceWithPlayer = CoreUtility.DistanceInTwoPointsWithDirection(GamePlayer.Instance.CacheTransform.position, cacheTransform.position, GamePlayer.Instance.currentDirection);
            if (curDistanceWithPlayer > 0 && curDistanceWithPlayer < COINS_FLASH_DISTACNE)
            {
                FlashCoin();
            }
        }
    }

    /// <summary>
    /// The latch is set even when no FrameAnimation3D exists, so the child search is not repeated
    /// every frame.
    /// </summary>
    private void FlashCoin()
    {
        if (isFlash)
        {
            return;
        }
        FrameAnimation3D fa = cacheTransform.GetComponentInChildren<FrameAnimation3D>();
        if (fa != null)
        {
            fa.Play();
        }
        isFlash = true;
    }

    /// <summary>
    /// For each integer from 0 to 11 it takes the ItemEffectType member name with that value, finds
    /// the child of effectObj with that name and stores the ParticleSystem inside it. Each found
    /// effect is deactivated so that nothing plays until PlayEffect turns it on. Slots are not
    /// cleared first, so a slot filled by an earlier call keeps its value when the child is no
    /// longer found.
    /// </summary>
    private void FillItemEffect()
    {
        if (effectObj == null)
            return;

        int size=12;
        for(int i=0;i<size;i++)
        {
            GameObject o = CoreUtility.findGameObject(effectObj, Enum.GetName(typeof(ItemEffectType), i));
            if (o != null)
                effectArray[i] = o.GetComponentInChildren<ParticleSystem>();
            if(effectArray[i]!=null)
                effectArray[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 物品移到玩家身边，用于自动拾取
    /// </summary>
    private void MoveItem()
    {
        // Floating plates are never pulled. The target is the player's geometric centre moved 0.5
        // units forward in x, and MoveTowards never overshoots it; at 45 units per second and dt
        // 0.02 the step is 0.9 units, so an item 15 units away closes in within about 17 frames
        // unless a trigger fires first.
        if (isMoveItem&&itemType!=ItemDefine.ItemType.FloatingPlate)
        {
            Vector3 target = GamePlayer.Instance.GeometryCenterPostion();
            target.x += 0.5f;                                                  //比抓取中心稍微靠前一点
            var distanceBetween = Vector3.Distance(transform.position, GamePlayer.Instance.GeometryCenterPostion());
            Vector3 newPosition = new Vector3(target.x, target.y, target.z);
            float moveLength = itemMoveVelocityX * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target, moveLength);
        }
    }

    /// <summary>
    /// 查看玩家距离，开启自动拾取/移动物品
    /// </summary>
    private void CheckPlayer()
    {
        // Returns early for items already moving, items already behind the player, and when
        // auto-collect is off. Obstacles, animals and assist tools other than silver chests are
        // never pulled.
        if (isMoveItem || isBehindPlayer)
        {
            return;
        }
        if (!GamePlayer.Instance.IsAutoCollect)
        {
            return;
        }
        if (GeneralItemType == ItemDefine.ItemGeneralType.Obstacle || GeneralItemType == ItemDefine.ItemGeneralType.Animal || (GeneralItemType == ItemDefine.ItemGeneralType.AssistTool && itemType != ItemDefine.ItemType.SilverChests))
        {
            return;
        }

        // Checks every third frame to spread the cost; the latches set here keep their effect
        // between checks.
        if (Time.frameCount % 3 == 0)
        {
            //物品在高于自己位置1米的，不会移动自己，在脚下的物品会移动自己
            if (transform.position.x - GamePlayer.Instance.GeometryCenterPostion().x <= -1.0f && !GamePlayer.Instance.IsAutoCollectBothWay) 
            {
                isBehindPlayer=true;
                return;
            }
            // Straight-line distance, so an item within 15 units above, below or beside the player
            // also starts moving.
            float distanceBetween = Vector3.Distance(transform.position, GamePlayer.Instance.GeometryCenterPostion());
            if (GamePlayer.Instance.IsAutoCollectBothWay)
            {
                distanceBetween = Mathf.Abs(distanceBetween);
            }
            if (distanceBetween <= startCheckItemDistance)
            {
                isMoveItem = true;
            }
        }
    }

    // Get item type.
    public ItemDefine.ItemType GetItemType()
    {
        return itemType;
    }

    // Reset item.
    public void Reset()
    {
        itemType = ItemDefine.ItemType.None;
        isCombo = false;

        RelyTrackBlock = null;

        value = 0f;

        rotateAxis = Vector3.up;
        angularVelocity = 0f;
        shadow = null;
        hasBeenCollection = false;

        // Moves the object to the origin with unit scale and no rotation, so the caller must
        // position it again.
        if (cacheTransform != null)
        {
            cacheTransform.localScale = Vector3.one;
            cacheTransform.localRotation = Quaternion.identity;
            cacheTransform.position = Vector3.zero;
        }
        isPlaydolphin_change_big = false;
        isTalpaPlayOutAnim = false;

        PlayEffect(ItemEffectType.Aperture, true);                            //打开UI特效
    }

    /// <summary>
    /// Builds a new GameObject outside the pool, named after the type. AddComponent runs Awake at
    /// once, then Reset clears the fields and the type is set last so Reset cannot wipe it; itemId
    /// stays 0, so DestroySelf returns early for such an item.
    /// </summary>
    public static GeneralItem Instantiate(ItemDefine.ItemType iType)
    {
        GeneralItem generalItem = new GameObject(iType.ToString()).AddComponent<GeneralItem>();
        generalItem.enabled = true;
        generalItem.Reset();
        generalItem.itemType = iType;
        return generalItem;
    }

    // Show or hide item.
    public void Hide(bool isHide = true, bool isRemove = true)
    {
        // A child item forwards the call to its parent instead of acting on itself, and only the
        // parent's mesh and colliders change.
        if (parentGeneralItem != null)
        {
            parentGeneralItem.Hide(isHide, isRemove);
            return;
        }
        
        // Needs both a GameObject and a mesh child; without a mesh nothing is hidden and colliders
        // stay on.
        if (cacheGameObject != null && meshObj != null)
        {
            if (isHide)
            {
                // When hiding, a teapot obstacle plays its tread effect and a food item plays its
                // collision effect before the mesh is turned off.
                if (GeneralItemType == ItemDefine.ItemGeneralType.Obstacle)
                {
                    if (itemType == ItemDefine.ItemType.Teapot)
                    {
                        PlayEffect(ItemEffectType.Tread, false);            //塔罗牌消失
                        PlayEffect(ItemEffectType.Tread, true);
                    }
                }
                else if (GeneralItemType == ItemDefine.ItemGeneralType.FoodMaterial)
                {
                    PlayEffect(ItemEffectType.Collision, true);
                }
            }
            //将碰撞禁用
            if (colliders != null && colliders.Length > 0)
            {
                foreach (Collider collider in colliders)
                {
                    // Every collider follows the hide state, so showing the item again
                    // re-enables colliders switched off by an earlier hide.
                    if (collider != null)
                    {
                        collider.enabled = !isHide;
                    }
                }
            }
            // Only the mesh child is switched, so the root object, its effects and its scripts
            // keep running while the item is hidden.
            meshObj.SetActive(!isHide);
        }
    }

    /// <summary>
    /// Waits until the end of the current frame before deactivating the given item, so the rest of
    /// that frame still sees it active.
    /// </summary>
    private System.Collections.IEnumerator HideSelf(GeneralItem generalItem)
    {
        yield return new WaitForEndOfFrame();
        NGUITools.SetActive(generalItem.gameObject, false);
    }

    /// <summary>
    /// Reactivates the slot's object that FillItemEffect turned off and passes its particle system
    /// to EffectPlayDeposit; an empty slot does nothing.
    /// </summary>
    public void PlayEffect(ItemEffectType effectType, bool play)
    {
        ParticleSystem effect = effectArray[(int)effectType];
        if (effect != null)
        {
            effect.gameObject.SetActive(true);
            TSingletonM<EffectPlayDeposit>.Instance.Play(effect);
        }
    }

    // Toggle the item material's layer.
    void SetLayerMask(UnityEngine.LayerMask layer)
    {
        if (cacheRenderer == null)
        {
            return;
        }
        int size=cacheRenderer.Length;
        for (int i=0;i<size;i++)
        {
            cacheRenderer[i].gameObject.layer = layer;
        }
    }

    //Item Depend End
    //-----------------------------------------------------------------------------------------------------------------------------------------------------

    //resource
    public static Dictionary<string, PrefabPool> load_prefabs = null;

    //pool
    public static SpawnPool itemSpawnPool = null;

    /// <summary>
    /// Registers every non-null environment-item prefab pool with the "Item" spawn pool; it returns
    /// without doing anything when the dictionary is null or empty and sets neither static field.
    /// </summary>
    public static void LoadResource()
    {
        SpawnPool _itemSpawnPool = PoolManager.Pools["Item"];
        var all_items = TSingleton<PrefabManager>.Instance.GetPrefabPoolDic(PrefabManager.PrefabType.EnvrionmentItem);
        if (all_items == null || all_items.Count == 0)
        {
            return;
        }
            
        foreach (var v in all_items.Values)
        {
            if(v!=null)
                _itemSpawnPool.CreatePrefabPool(v);
        }
        return;


    }


    /// <summary>
    /// 根据Id从对象池生成物品，并按配置表赋值
    /// </summary>
    /// <param name="id"></param>
    /// <param name="positon"></param>
    public static GeneralItem AttachGeneralItem(int id, Vector3 positon)
    {
        string full_path = TSingleton<PrefabManager>.Instance.GetFullPathWithId(PrefabManager.PrefabType.EnvrionmentItem,id);
        if (string.IsNullOrEmpty(full_path))
        {
            Log.Error("AttachGeneralItem Failed,For The Reason Get FullPath null!");
            return null;
        }
        GameObject currencyGo = AttachGeneralItemMesh(full_path);                             //物品容器本体
        if (currencyGo == null)
        {
            Debug.Log(id);
            Log.Error("AttachGeneralItemMesh Failed,Full Path = " + full_path);
            return null;
        }

        GeneralItem generalItem = currencyGo.GetComponent<GeneralItem>();
        if (generalItem == null)
        {
            generalItem = currencyGo.AddComponent<GeneralItem>();
        }
        // The key exists here because AttachGeneralItemMesh returns null unless it found a
        // non-null entry for the same path.
        generalItem.prefabPool = load_prefabs[full_path];
        //从Item配置表查找，配置该物品类属性
        ItemConfig iConfig = ConfigManager.GetItemConfig(id);
        if (iConfig != null)
        {
            generalItem.itemType = (ItemDefine.ItemType)iConfig.type;
            generalItem.itemId = iConfig.id;
            generalItem.name = iConfig.name;
        }

        generalItem.CacheTransform.position = positon;

        // 放入缓存池
        GeneralItem.AddItemToStorage(generalItem.itemId);
        return generalItem;
    }

    /// <summary>
    /// Clears the per-spawn latches so a reused object flashes, counts combos and accepts noodle
    /// contact again, and can be despawned again.
    /// </summary>
    public override void OnSpawned()
    {
        base.OnSpawned();
        isFlash = false;
        isCombo = false;
        isNoodleEnable = true;
        isHaveDespawn = false;
    }

    /// <summary>
    /// Flushes any pending touch report before the object leaves play, turns the mesh back on in
    /// case Hide switched it off, and clears the one-shot animation latches and the track block so
    /// the next spawn starts fresh.
    /// </summary>
    public override void OnDespawned()
    {
        isNoodleEnable = false;
        if (isTouchPlayer)
        {
            TSingleton<MarkManager>.Instance.catchItem(itemType, itemId);
            isTouchPlayer = false;
        }
        base.OnDespawned();
        if (meshObj != null)
        {
            if (!meshObj.activeSelf)
            {
                meshObj.SetActive(true);
            }
        }
        isPlaydolphin_change_big = false;
        isTalpaPlayOutAnim = false;
        RelyTrackBlock = null;
    }

    public override void DestroySelf()
    {
        if (isHaveDespawn)    //游戏角色不规范的使用DestroySelf方法，会导致对象池回收一个对象多次
                              //如被选中的物品应通过对象池自带的方法回收
            return;
        // An item with itemId 0 is never despawned here; this covers items built by Instantiate
        // and a noodle whose id was zeroed on a repeat contact.
        if (itemId == 0)
        {
            return;
        }
        isHaveDespawn = true;
        if (isTouchPlayer)
        {
            TSingleton<MarkManager>.Instance.catchItem(itemType, itemId);
            isTouchPlayer = false;
        }
        base.DestroySelf();
        // Coins drop their auto-collect latches and stop responding to physics, so the reused coin
        // does not resume moving toward the player.
        if (itemType == ItemDefine.ItemType.Coins || itemType == ItemDefine.ItemType.CopperCoins || itemType == ItemDefine.ItemType.SliverCoins)
        {
            isMoveItem = false;
            isBehindPlayer = false;
            //将刚体禁用
            Rigidbody rb = gameObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = true;
            }
        }
        if (itemSpawnPool != null)
        {
            // Moves the object back under the pool before Despawn, since items may have been
            // parented elsewhere while in play.
            if (transform.parent != itemSpawnPool.transform)
            {
                transform.parent = itemSpawnPool.transform;
            }
            
            itemSpawnPool.Despawn(transform, prefabPool);
        }

        // Puts the noodle back on its idle animation after any drop animation it played.
        if (itemType == ItemDefine.ItemType.Noodle)
        {
            if (anim != null)
            {
                anim.Play("idle");
            }
        }
    }

    #region 中立生态相关

    /// <summary>
    /// Coroutine overload used to destroy an item after its animation: it waits for the delay,
    /// starts the destroy effect on BackgroundWorker so it keeps running after this object is
    /// despawned, then destroys the parent if there is one and otherwise this item.
    /// </summary>
    public IEnumerator Hide(float delay)
    {
        yield return new WaitForSeconds(delay);

        BackgroundWorker.Instance.StartCoroutine(GameController.Instance.CreateDestroyEffect(CacheTransform.position));
        if (parentGeneralItem != null)
        {
            parentGeneralItem.DestroySelf();
        }
        else
        {
            DestroySelf();
        }
    }

    /// <summary>
    /// Plays the clip after the delay, stopping all others, only if the clip exists. Two of these
    /// started together, the second delayed by the first clip's length, play one animation after
    /// the other.
    /// </summary>
    public IEnumerator PlayAmim(string animName, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        if (anim != null && !string.IsNullOrEmpty(animName) && anim.GetClip(animName) != null)
        {
            anim.Play(animName, PlayMode.StopAll);
        }
    }
    #endregion

    #region trigger物品碰撞相关
    /// <summary>
    /// Only colliders on the player's layer get past the first check; of those, objects carrying
    /// RoleAIConfig go to OnTriggerEnterAI and everything else is treated as the player.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        LayerMask layer = collider.gameObject.layer;
        if (layer != GamePlayer.Instance.gameObject.layer)
        {
            return;
        }

        //物品碰撞-和anmial相关


        RoleAIConfig aiConfig = collider.gameObject.GetComponent<RoleAIConfig>();
        if (aiConfig != null)
        {
            OnTriggerEnterAI(aiConfig.mAI);
            return;
        }

        //物品碰撞-和player相关
        isMoveItem = false;                                   //进入碰撞后鼠标紧贴解除紧贴
        // Every player contact, whatever the general type, sets the pending touch report, runs the
        // combo check and adds the item to the game's bag before the type dispatch below.
        isTouchPlayer = true;
        TSingleton<ComboCheck>.Instance.Check(this);              //触发连碰计数
        GameController.Instance.AddItem(itemId, 1);                //将道具放入背包，等显示结算界面时再统一提交背包内的物品
        // Obstacles other than steps first check the player's protective states; steps only make
        // the player stuck.
        if (GeneralItemType == ItemDefine.ItemGeneralType.Obstacle)
        {

            if (itemType != ItemDefine.ItemType.Step)
            {
                //player无敌或具有飞行状态时，根据不同Obstacle类型做碰撞处理(毁灭与无反应)
                if (GamePlayer.Instance.IsFly || GamePlayer.Instance.IsSprint || GamePlayer.Instance.isInvincible ||
                    GamePlayer.Instance.isChangeScale)
                {
                    // Flying destroys any such obstacle. Sprint, invincibility or scale change
                    // destroy every type except mushrooms and floating bricks, which fall through
                    // to their own handling below.
                    if (GamePlayer.Instance.IsFly ||
                        !(itemType == ItemDefine.ItemType.Mushroom || itemType == ItemDefine.ItemType.FloatingBrick))
                    {
                        BackgroundWorker.Instance.StartCoroutine(
                            GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                        if (parentGeneralItem != null)
                        {
                            parentGeneralItem.DestroySelf();
                        }
                        else
                        {
                            DestroySelf();
                        }
                        return;
                    }
                }

                if (itemType == ItemDefine.ItemType.FloatingBrick) // 浮砖
                {
                    // The brick's layer tells which face was hit: 23 for the reverse face, 22 for
                    // the top and 24 for the bottom, as the comments below note. On the reverse
                    // face, an invincible or scaled player destroys the parent, and otherwise the
                    // player sticks while the parent is active.
                    if (cacheGameObject.layer == 23)
                    {
                        // 反向进入浮砖 直接无效化 因为buff不碰面
                        // 小熊吃神奇道具 可以推开浮砖
                        if (GamePlayer.Instance.isInvincible || GamePlayer.Instance.isChangeScale)
                        {
                            BackgroundWorker.Instance.StartCoroutine(
                                GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                            if (parentGeneralItem != null)
                            {
                                parentGeneralItem.DestroySelf();
                            }
                        }
                        else
                        {
                            if (parentGeneralItem.gameObject.activeInHierarchy)
                            {
                                GamePlayer.Instance.Stuck(false);
                            }
                        }
                    }
                    else
                    {
                        // 判断当前是不是处于粘性碰面
                        if (!(GamePlayer.Instance.IsStucking && !GamePlayer.Instance.IsStuckingAccel))
                        {
                            AudioController.Instance.Play(AudioController.AudioType.FloatingBrick, true);
                            if (cacheGameObject.layer == 22)
                            {
                                // 顶部进入浮砖
                                GamePlayer.Instance.SetSmallJump(GamePlayer.SmallJumpType.Normal);
                                BackgroundWorker.Instance.StartCoroutine(
                                    GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                                if (parentGeneralItem != null)
                                {
                                    parentGeneralItem.DestroySelf();
                                }
                            }
                            else if (cacheGameObject.layer == 24)
                            {
                                // 底部进入浮砖
                                if (GamePlayer.Instance.CheckJumping())
                                {
                                    // A bottom hit during a jump sets the vertical speed to -10,
                                    // pushing the player back down before the brick is removed.
                                    GamePlayer.Instance.SetJumpVelocity(-10.0f);
                                }

                                BackgroundWorker.Instance.StartCoroutine(
                                    GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                                if (parentGeneralItem != null)
                                {
                                    parentGeneralItem.DestroySelf();
                                }
                            }
                        }
                    }
                }
                else if (itemType == ItemDefine.ItemType.AniamlBrick) // 浮砖
                {
                    // Follows the floating brick's face rules but plays the brick's own destroy
                    // effect instead of the world destroy effect, and has no invincible case on
                    // the reverse face.
                    if (cacheGameObject.layer == 23)
                    {
                        if (parentGeneralItem.gameObject.activeInHierarchy)
                        {
                            UnityEngine.Debug.Log("Left   " + UnityEngine.Time.time);
                            GamePlayer.Instance.Stuck(false);
                        }
                    }
                    else
                    {
                        if (!(GamePlayer.Instance.IsStucking && !GamePlayer.Instance.IsStuckingAccel))
                        {
                            AudioController.Instance.Play(AudioController.AudioType.FloatingBrick, true);
                            if (cacheGameObject.layer == 22)
                            {
                                UnityEngine.Debug.Log("top   " + UnityEngine.Time.time);
                                GamePlayer.Instance.SetSmallJump(GamePlayer.SmallJumpType.Normal);
                                PlayEffect(ItemEffectType.AnimalBrickDestory, true);
                                if (parentGeneralItem != null)
                                {
                                    parentGeneralItem.DestroySelf();
                                }
                            }
                            else if (cacheGameObject.layer == 24)
                            {
                                // 底部进入浮砖
                                UnityEngine.Debug.Log("buttom   " + UnityEngine.Time.time);

                                if (GamePlayer.Instance.CheckJumping())
                                {
                                    GamePlayer.Instance.SetJumpVelocity(-10.0f);
                                }
                                PlayEffect(ItemEffectType.AnimalBrickDestory, true);
                                if (parentGeneralItem != null)
                                {
                                    parentGeneralItem.DestroySelf();
                                }
                            }
                            // After a top or bottom hit, or a hit on any other non-reverse layer,
                            // an animal may appear from the brick unless the player's current
                            // block is a cliff block.
                            if (!(GamePlayer.Instance.CurrentTrackBlock.IsCliffBlock()))
                            {
                                int random = CoreUtility.Random(0f, 100f);
                                if (random < 100)
                                {
                                    // 产生动物
                                    AnimalManager.Instance.CreateAnimal(AnimalAppearType.Brick, cacheGameObject.transform);
                                }
                            }
                        }
                    }
                }
                else if (itemType == ItemDefine.ItemType.Stump || itemType == ItemDefine.ItemType.Bowl)
                {
                    // In the weight-control style an overweight player drops one weight step and
                    // breaks the stump or bowl; otherwise the player sticks to it. Either way
                    // handling ends here.
                    if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle ==
                        EnvironmentDefine.EnvironmentStyle.WeightControl && GamePlayer.Instance.IsOverWeightType())
                    {
                        GamePlayer.Instance.SetNextWeightType(false);
                        BackgroundWorker.Instance.StartCoroutine(
                            GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                        DestroySelf();
                    }
                    else
                    {
                        GamePlayer.Instance.Stuck(false); //碰到树木物品粘滞   
                    }

                    return;
                }
                else if (itemType == ItemDefine.ItemType.Mushroom)
                {
                    // The spring jump happens even without a "tread" clip; with the clip, "tread"
                    // plays and "idle" follows after its length.
                    GamePlayer.Instance.SetSpringJummp();
                    if (anim != null)
                    {
                        AnimationClip amim = anim.GetClip("tread");
                        if (amim != null)
                        {
                            AudioController.Instance.Play(AudioController.AudioType.Mushroom);
                            StartCoroutine(PlayAmim("tread"));
                            StartCoroutine(PlayAmim("idle", amim.length));
                            return;
                        }
                    }
                }
                else if (itemType == ItemDefine.ItemType.Teapot)
                {
                    // Tracks whether the bounce animation should play; a shield used up on the
                    // reverse face switches it off so the teapot is removed at once.
                    bool playAmin = true;
                    // On the reverse face a shield is spent (-1) and the player is briefly spared
                    // (2) before continuing; without a shield, weight control can break the
                    // teapot, the isProtectOver state leaves everything as is, and otherwise the
                    // player dies stuck. All non-shield cases return here.
                    if (cacheGameObject.layer == 23)
                    {
                        // 反方向
                        // 小熊吃一层保护罩的情况
                        if (GamePlayer.Instance.isProtect && playAmin)
                        {
                            playAmin = false;
                            GamePlayer.Instance.SetOnceProtect(-1);
                            GamePlayer.Instance.SetIgnoreHurt(2);
                        }
                        else
                        {
                            // 超重减重
                            if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle ==
                                EnvironmentDefine.EnvironmentStyle.WeightControl && GamePlayer.Instance.IsOverWeightType())
                            {
                                GamePlayer.Instance.SetNextWeightType(false);
                                BackgroundWorker.Instance.StartCoroutine(
                                    GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                                DestroySelf();
                            }
                            else if (GamePlayer.Instance.isProtectOver)
                            {
                            }
                            else
                            {
                                GamePlayer.Instance.Kill(GamePlayer.DeathType.Stuck, true);
                            }
                            return;
                        }
                    }

                    // A front contact, or a reverse one absorbed by a shield, spawns flying
                    // currency and plays the teapot sound.
                    FlyCurrencyManager.Instance.CreateFlyCurrency(this.transform.position);
                    AudioController.Instance.Play(AudioController.AudioType.Teapot, true);
                    if (playAmin)
                    {
                        GamePlayer.Instance.SetSmallJump(GamePlayer.SmallJumpType.Normal);

                        if (anim != null)
                        {
                            AnimationClip amim = anim.GetClip("tread");
                            if (amim != null)
                            {
                                StartCoroutine(PlayAmim("tread"));
                                // With a tread clip of, say, 0.5 s, the small jump and tread play
                                // now and the teapot is destroyed 0.5 s later through Hide(float).
                                StartCoroutine(Hide(amim.length));
                                return;
                            }
                        }
                    }
                    // Reached when there is no tread clip or the shield case skipped the
                    // animation: the teapot is removed at once.
                    BackgroundWorker.Instance.StartCoroutine(GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                    if (parentGeneralItem != null)
                    {
                        parentGeneralItem.DestroySelf();
                    }
                    else
                    {
                        DestroySelf();
                    }
                }
                else if (itemType == ItemDefine.ItemType.SpringBoard)
                {
                    GamePlayer.Instance.SetSpringBoardJump();
                }
                else
                {
                    // For every other obstacle a shield absorbs the hit and breaks the obstacle,
                    // while the isProtectOver state ignores it. Without either, the type decides
                    // the outcome below; a type not listed there has no effect.
                    if (GamePlayer.Instance.isProtect)
                    {
                        GamePlayer.Instance.SetOnceProtect(-1);
                        GamePlayer.Instance.SetIgnoreHurt(2);
                        BackgroundWorker.Instance.StartCoroutine(
                            GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                        DestroySelf();
                    }
                    else if (GamePlayer.Instance.isProtectOver)
                    {
                    }
                    else
                    {
                        if (itemType == ItemDefine.ItemType.Rock)
                        {
                            GamePlayer.Instance.Kill(GamePlayer.DeathType.Stuck, true);
                        }
                        else if (itemType == ItemDefine.ItemType.Censer)
                        {
                            // In the weight-control style or the tutorial an overweight player
                            // loses one weight step and breaks the censer; every other case ends
                            // in a fire death.
                            if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle ==
                                EnvironmentDefine.EnvironmentStyle.WeightControl || GameController.Instance.Tutorial)
                            {
                                if (GamePlayer.Instance.IsOverWeightType())
                                {
                                    GamePlayer.Instance.SetNextWeightType(false);
                                    BackgroundWorker.Instance.StartCoroutine(
                                        GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                                    DestroySelf();
                                    return;
                                }
                            }

                            GamePlayer.Instance.Kill(GamePlayer.DeathType.Fire, true);

                        }
                        else if (itemType == ItemDefine.ItemType.Stove)
                        {
                            if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle ==
                                EnvironmentDefine.EnvironmentStyle.WeightControl || GameController.Instance.Tutorial)
                            {
                                if (GamePlayer.Instance.IsOverWeightType())
                                {
                                    GamePlayer.Instance.SetNextWeightType(false);
                                    BackgroundWorker.Instance.StartCoroutine(
                                        GameController.Instance.CreateDestroyEffect(CacheTransform.position));
                                    DestroySelf();
                                    return;
                                }
                            }

                            GamePlayer.Instance.Kill(GamePlayer.DeathType.Fire, true);

                        }
                        else if (itemType == ItemDefine.ItemType.DieObstacle)
                        {
                            // Once teapotJumpIsFirst is true this obstacle never kills.
                            if (teapotJumpIsFirst)
                            {
                                return;
                            }
                            teapotJumpIsFirst = false;
                            deathIsFirst = true;
                            GamePlayer.Instance.Kill(GamePlayer.DeathType.Monster, true);
                        }
                        else if (itemType == ItemDefine.ItemType.Missile)
                        {
                            GamePlayer.Instance.Kill(GamePlayer.DeathType.Fire, true);
                        }
                    }
                }
            }
            else
            {
                // Steps only make the player stuck; leaving the step later calls StuckAccel in
                // OnTriggerExit.
                GamePlayer.Instance.Stuck(true);
            }
        }
        else if (GeneralItemType == ItemDefine.ItemGeneralType.FoodMaterial)
        {
            AudioController.Instance.Play(AudioController.AudioType.Food);

            if (GamePlayer.Instance != null)
            {
                GamePlayer.Instance.FoodMaterialCollect(itemType);
            }
            // Only the first contact with a noodle after spawning plays a drop animation on the
            // parent; the clip depends on this item's id, and when the parent shares the same id
            // this item reports a fixed replacement id instead.
            if (itemType == ItemDefine.ItemType.Noodle && isNoodleEnable)
            {
                isNoodleEnable = false;

                if (parentGeneralItem != null)
                {
                    string anim_name1 = "drop1";
                    if (itemId == 3050)
                        anim_name1 = "drop2";
                    if (itemId == 3051)
                        anim_name1 = "drop3";
                    if (parentGeneralItem.itemId == itemId)
                    {
                        itemId = 3046;
                    }
                    parentGeneralItem.anim.Play(anim_name1);
                }
            }
            else if (!isNoodleEnable)
                itemId = 0;
            if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
            {
                TSingleton<LevelManager>.Instance.CatchItem(itemId, 1);
            }
            PlayEffect(ItemEffectType.EatFood, true);
            // Noodles stay in place after being eaten; every other food is despawned.
            if (itemType != ItemDefine.ItemType.Noodle)
                DestroySelf();
        }
        else if (GeneralItemType == ItemDefine.ItemGeneralType.Prop)
        {
            AudioController.Instance.Play(AudioController.AudioType.Prop);
            //Effect
            ItemConfig iConfig = ConfigManager.GetItemConfig(itemId);
            // Without an item config the prop is neither applied nor removed.
            if (iConfig == null)
            {
                return;
            }
                

            float characterAdd = 0f;
            // Only in the Player login mode does the current level config add a bonus; with value
            // 5 and a bonus of 1.5, each listed effect fires with 6.5.
            if (SceneManager.GetManager.currentLoginMode == LoginMode.Player)
            {
                characterAdd = TSingleton<CharacterManager>.Instance.currentLevelConfig.getEffectAddition(itemType);
            }

            List<int> effectIdList = iConfig.GetEffectIDList;
            foreach (int eff_id in effectIdList)
            {
                EffectConfig eConfig = ConfigManager.getEffectConfig(eff_id);

                TSingleton<EffectEventManager>.Instance.TriggerEvent(eConfig.effectType, iConfig.value + characterAdd);
            }
            DestroySelf();
        }
        else if (GeneralItemType == ItemDefine.ItemGeneralType.Currency)
        {
            // Coins stop responding to physics the moment they are collected.
            Rigidbody rb = gameObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = true;
            }

            if (itemType == ItemDefine.ItemType.Coins)
            {
                PlayEffect(ItemEffectType.Glod, true);
                AudioController.Instance.Play(AudioController.AudioType.Currency);
            }
            else if (itemType == ItemDefine.ItemType.SliverCoins)
            {
                PlayEffect(ItemEffectType.Sliver, true);
                AudioController.Instance.Play(AudioController.AudioType.SliverCoins);
            }
            else if (itemType == ItemDefine.ItemType.CopperCoins)
            {
                PlayEffect(ItemEffectType.Copper, true);
                AudioController.Instance.Play(AudioController.AudioType.CopperCoins);
            }
            // The coin is despawned first and then the player's gold effect plays.
            DestroySelf();
            GamePlayer.Instance.PlayEffect(GamePlayer.EffectType.Gold);
        }
        else if (GeneralItemType == ItemDefine.ItemGeneralType.Animal)
        {

        }
        else if (GeneralItemType == ItemDefine.ItemGeneralType.AssistTool)
        {
            if (itemType == ItemDefine.ItemType.Raccoon)
            {
                // Layer 29 marks a reverse contact, which may spawn a tree animal at the raccoon;
                // layer 30 advances the current animal's animation when it exists and is active.
                if (cacheGameObject.layer == 29)
                {
                    // 反向触发浣熊
                    int random = CoreUtility.Random(0f, 100f);
                    if (random < 100)
                    {
                        // 产生动物
                        AnimalManager.Instance.CreateAnimal(AnimalAppearType.Tree, cacheGameObject.transform);
                    }
                }
                else if (cacheGameObject.layer == 30)
                {
                    AnimalController m_animalController =
                        AnimalManager.Instance.curAnimal == null
                            ? null
                            : AnimalManager.Instance.curAnimal.GetComponent<AnimalController>();
                    if (m_animalController != null && m_animalController.gameObject.activeInHierarchy)
                    {
                        m_animalController.PlayNextAnimation();
                    }
                }
            }
            else if (itemType == ItemDefine.ItemType.AwardTransferGate|| itemType == ItemDefine.ItemType.BossTransferGate)
            {
                // Passing a transfer gate moves the game to the next environment style.
                if (TSingleton<EnvironmentManager>.Instance != null)
                    TSingleton<EnvironmentManager>.Instance.ChangeToNextEnvironmentStyle();
            }
            else if (itemType == ItemDefine.ItemType.Door)//处理大体重关，门
            {
               
                // Doors react only in the weight-control style: below the target weight the door
                // shakes and the player dies stuck, otherwise it blasts. Both paths reset the time
                // scale to 1, and the effect clone is placed at effectObj, which must exist.
                if (TSingleton<EnvironmentManager>.Instance.CurrentEnvironmentStyle ==
                EnvironmentDefine.EnvironmentStyle.WeightControl)
                {
                    GameObject effect = weightDoorBreakEffect;
                    string anim_name = "blast";
                    bool isSmash = true;
                    if (GamePlayer.Instance.CurrentWeightType<GamePlayer.Instance.TargetWeightType)
                    {
                        effect = weightDoorShakeEffect;
                        anim_name = "shake";
                        isSmash = false;
                    }


                    GameObject effect_clone =
                        Instantiate(effect, effectObj.transform.position, Quaternion.identity) as GameObject;
                    if (effect_clone != null)
                    {
                        effect_clone.gameObject.SetActive(true);
                    }
                    if (anim != null)
                    {
                        anim.Play(anim_name);
                    }
                    GameController.Instance.SetTimeScale(1f);

                    if (!isSmash)
                    {
                        GamePlayer.Instance.Kill(GamePlayer.DeathType.Stuck, true);
                    }
                }
            }
            else if (itemType == ItemDefine.ItemType.SilverChests)
            {
                // Adds one chest to the prop record, shows it in the in-game panel at the chest's
                // position, then despawns the chest.
                PropRecord.addPropCount("Chest", 1);
                InGamePanel.Instance.AddChests(gameObject.transform.position);
                Log.Error("" + PropRecord.getPropCount("Chest"));
                DestroySelf();
            }
        }
        else if (GeneralItemType == ItemDefine.ItemGeneralType.Custom)
        {
            // In the traditional mode flame steps the temperature up and water steps it down,
            // while other custom items are reported to the level; in every mode the item is
            // despawned.
            if (GameController.Instance.IsInGameMode(MissionType.TRADITIONAL_TYPE))
            {
                if (itemType == ItemDefine.ItemType.Flame)
                {
                    GamePlayer.Instance.SetNextTempType(true);
                }
                else if (itemType == ItemDefine.ItemType.Water)
                {
                    GamePlayer.Instance.SetNextTempType(false);
                }
                else
                {
                    TSingleton<LevelManager>.Instance.CatchItem(itemId, 1);
                }
            }
            DestroySelf();
        }
    }

    /// <summary>
    /// AI contact never destroys the item. A teapot makes an idle AI jump; a prop with effect type
    /// 3 or 4 makes it fly, with the distance equal to the config value or 30 times it, so value 2
    /// gives 2 or 60.
    /// </summary>
    void OnTriggerEnterAI(RoleAI ai)
    {
        if (null == ai)
        {
            return;
        }
        if (GeneralItemType == ItemDefine.ItemGeneralType.Obstacle)
        {
            if (itemType == ItemDefine.ItemType.Teapot)
            {
                if (!ai.IsInAction())
                {
                    ai.setFirstJump();
                }
            }
        }
        else if (GeneralItemType == ItemDefine.ItemGeneralType.Prop)
        {
            AudioController.Instance.Play(AudioController.AudioType.Prop);
            //Effect
            ItemConfig iConfig = ConfigManager.GetItemConfig(itemId);
            if (iConfig != null)
            {
                List<int> effectIdList = iConfig.GetEffectIDList;
                foreach (int eff_id in effectIdList)
                {
                    EffectConfig eConfig = ConfigManager.getEffectConfig(eff_id);

                    //smallbear
                    if (eConfig.effectType == 3)
                    {
                        ai.SetFly();
                        ai.SetFlyDistance(iConfig.value);
                    }
                    //bigbear
                    else if (eConfig.effectType == 4)
                    {
                        ai.SetFly();
                        ai.SetFlyDistance(30 * iConfig.value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the game's time scale back to 1.
    /// </summary>
    void ChangeToNromal()
    {
        GameController.Instance.SetTimeScale(1.0f);
    }
    /// <summary>
    /// Ends the sticking started on entry: leaving a brick's reverse face, or a step while still
    /// stuck, switches the player to StuckAccel.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {
        LayerMask layer = collider.gameObject.layer;
        if (layer != GamePlayer.Instance.gameObject.layer)
        {
            return;
        }
        if (itemType == ItemDefine.ItemType.FloatingBrick || itemType == ItemDefine.ItemType.AniamlBrick)
        {
            if (cacheGameObject.layer == 23)
            {
                GamePlayer.Instance.StuckAccel();
            }
        }
        else if (itemType == ItemDefine.ItemType.Step && GamePlayer.Instance.IsStucking)
        {
            GamePlayer.Instance.StuckAccel();
        }
    }
    #endregion

    /// <summary>
    /// Collected items and the lowest quality level force the flag off. With no shadow object the
    /// method returns before storing anything, so the previous flag value is kept.
    /// </summary>
    public void SetShadowEnabled(bool enable)
    {
        // 1 检查Shadow是否有效，避免下列操作造成NPE
        if (hasBeenCollection)
        {
            enable = false;
        }
        if (shadow == null)
        {
            return;
        }
        // 2 低画质下禁用阴影
        if (QualitySettings.GetQualityLevel() == 0)
        {
            enable = false;
        }
        isShadowEnable = enable;
    }

    /// <summary>
    /// Moves the shadow relative to its parent; does nothing when there is no shadow.
    /// </summary>
    public void SetShadowLocalPosition(UnityEngine.Vector3 position)
    {
        if (shadow != null)
        {
            shadow.transform.localPosition = position;
        }
    }

    public void SetVisibility(bool enable)
    {
    }
}
