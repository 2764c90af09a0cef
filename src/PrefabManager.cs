/*
 * Loads game prefabs and sky, foreground and coin textures named by config tables, and keeps them
 * in dictionaries for the rest of the game. Init runs LoadResources, which starts one coroutine
 * per prefab type. Each coroutine waits for the asset bundle named after its type, runs that
 * type's loader and then unloads the bundle. Characters and bosses are stored as prefabs keyed by
 * integer. The other types are wrapped in PrefabPool objects keyed by full asset path, and
 * GetFullPathWithId rebuilds that same path from a config id so that GetPrefabPool can find the
 * pool a loader registered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Config;

internal class PrefabManager : TSingleton<PrefabManager>
{
    //prefab指定路径
    private const string PATH = "Prefab/";

    /// <summary>
    /// The member names double as bundle names, because IELoadResources passes
    /// prefabType.ToString() to the bundle loader and to UnLoad, so renaming a member changes which
    /// bundle is read. Effect is pinned to 6, which leaves 5 without a member, and the later
    /// members count on from there (ItemBlock 7 through Max 11).
    /// </summary>
    public enum PrefabType
    {
        None = 0,
        Character, //角色
        Boss, //Boss
        TrackBlock, //轨道块
        EnvrionmentItem,//环境物体
        Effect = 6,//特效
        ItemBlock,
        Mount,//座驾
        Sky,  //天空
        Pet,
        Max
    }

    /// <summary>
    /// The member names are the character asset names: LoadPrefabs and LoadCharacter put
    /// Enum.GetName of each index into the load path, and the member's integer value becomes its
    /// characterDic key.
    /// </summary>
    public enum CharacterType
    {
        Adou_XiongDa = 0, //男女熊大
        Adou, //阿豆
        Adou_Chips,
        Adou_Shanxi, //双枪阿豆
        Adou_DouMei, //斗魅
        Adou_GTQ, //蛤蟆
        Adou_XiongEr, //男女熊二
        /// <summary>
        /// Max must stay last, because both character loaders loop from 0 up to it; a member placed
        /// after Max is never loaded.
        /// </summary>
        Max
    }

    public enum EnvrionmentItemType
    {
        Gold = 0, //金币
        Diamond, //钻石
        Max
    }

    //Prefab池缓存
    private Dictionary<string, PrefabPool> itemPrefabPoolDic = new Dictionary<string, PrefabPool>();
    private Dictionary<string, PrefabPool> obstaclePrefabPoolDic = new Dictionary<string, PrefabPool>();
    /// <summary>
    /// Every pool dictionary is keyed by the full path its loader builds, for example
    /// Prefab/Environment/TrackBlock/ plus the config modelName, and GetFullPathWithId must build
    /// the identical string for a lookup to succeed.
    /// </summary>
    private Dictionary<string, PrefabPool> blockPrefabPoolDic = new Dictionary<string, PrefabPool>();
    private Dictionary<string, PrefabPool> effectPrefabPoolDic = new Dictionary<string, PrefabPool>();
    private Dictionary<string, PrefabPool> characterPrefabPoolDic = new Dictionary<string, PrefabPool>();
    private Dictionary<string, PrefabPool> bossPrefabPoolDic = new Dictionary<string, PrefabPool>();
    private Dictionary<string, PrefabPool> itemBlockPrefabPoolDic = new Dictionary<string, PrefabPool>();
    private Dictionary<string, PrefabPool> mountPrefabPoolDic = new Dictionary<string, PrefabPool>();
    private Dictionary<string, PrefabPool> petPrefabPoolDic = new Dictionary<string, PrefabPool>();

    /// <summary>
    /// 天空纹理Dictionary
    /// </summary>
    public Dictionary<int, Texture2D[]> skyTextureDic = new Dictionary<int, Texture2D[]>();
    /// <summary>
    /// Keyed by SkyForegroundConfig id and filled with Dictionary.Add, so two configs sharing an id
    /// throw on the second one.
    /// </summary>
    public Dictionary<int, Texture2D> skyForegroundTexDic = new Dictionary<int, Texture2D>();

    /// <summary>
    /// 金币Dictionary
    /// </summary>
    public Dictionary<int, Texture2D[]> coinTextureDic = new Dictionary<int, Texture2D[]>();

    /// <summary>
    /// Character prefabs are keyed by the CharacterType integer, not by path, and are filled by
    /// LoadPrefabs or LoadCharacter, whichever adds an index first.
    /// </summary>
    private Dictionary<int, GameObject> characterDic = new Dictionary<int, GameObject>();
    /// <summary>
    /// Boss prefabs are keyed by BossConfig id and read through GetBossPrefab or GetPrefabDic.
    /// </summary>
    private Dictionary<int, GameObject> bossDic = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> effectDic = new Dictionary<int, GameObject>();

    //通过类型和ID获得加载的路径
    public string GetFullPathWithId(PrefabType prefabType, int id)
    {
        // The builder stays empty unless a case appends to it, so None, Character, Sky, Max and
        // ids whose config is missing all yield an empty string, which GetPrefabPool turns into
        // null.
        System.Text.StringBuilder sbFullPath = new System.Text.StringBuilder();
        
        switch (prefabType)
        {
            case PrefabType.Character:
                
                break;
            case PrefabType.Boss:
                BossConfig boss = ConfigManager.GetBossConfig(id);
                if (boss != null && boss.modelName != null)
                {
                    sbFullPath.Append(string.Format("Prefab/Boss/{0}", boss.modelName));
                }
                break;
            case PrefabType.Effect:
                var effect = ConfigManager.GetParticleEffectsConfig(id);

                if (effect != null && !string.IsNullOrEmpty(effect.name))
                {
                    // Example: an effect config named Fire gives Prefab/Environment/Effect/Fire,
                    // the same key LoadEffect formats from Prefab/Environment/Effect/{0}.
                    sbFullPath.Append(string.Format("Prefab/Environment/Effect/{0}", effect.name));
                }
                
                break;
            case PrefabType.EnvrionmentItem:
                var item = ConfigManager.GetItemConfig(id);
                if (item != null && item.name != null)
                {
                    string path = "Prefab/Environment/Item/Common/{0}";
                    // The general item type picks the folder the same way LoadItem does: obstacles
                    // and animals get their own folders and everything else falls back to
                    // Item/Common. Both branch chains must stay in step or lookups miss.
                    if (ItemDefine.GetGeneralItemType((ItemDefine.ItemType)(item.type)) == ItemDefine.ItemGeneralType.Obstacle)
                    {
                        path = "Prefab/Environment/Obstacle/{0}";
                    }
                    else if (ItemDefine.GetGeneralItemType((ItemDefine.ItemType)(item.type)) == ItemDefine.ItemGeneralType.Animal)
                    {
                        path = "Prefab/Animal/{0}";
                    }
                    // The path is formatted from modelName, the field LoadItem uses for its key.
                    sbFullPath.Append(string.Format(path, item.modelName));
                }
                break;
            case PrefabType.TrackBlock:
                var trackBlock = ConfigManager.GetBlockBaseConfig(id);
                if (trackBlock != null && trackBlock.name != null)
                {
                    // Formatted from modelName, the same field LoadTrackBlock uses for its key.
                    sbFullPath.Append(string.Format("Prefab/Environment/TrackBlock/{0}", trackBlock.modelName));
                }
                break;
            case PrefabType.ItemBlock:
                var itemBlock = ConfigManager.GetItemBlockConfig(id);
            	if(itemBlock != null && !string.IsNullOrEmpty(itemBlock.name)){
                    sbFullPath.Append(string.Format("Prefab/Environment/Item/ItemBlock/{0}", itemBlock.name));
            	}
                break;
            case PrefabType.Mount:
                var mount = ConfigManager.GetMountConfig(id);
                if(mount != null && !string.IsNullOrEmpty(mount.name)){
                    // Uses the MountDefine format string that IELoadResources hands to LoadMount,
                    // so both sides build the same key.
                    sbFullPath.Append(string.Format(MountDefine.MOUNT_PREFAB_PATH, mount.name));
                }
                break;
            case PrefabType.Pet:
                var pet = ConfigManager.getPetConfig(id);
                if (pet != null && !string.IsNullOrEmpty(pet.model))
                {
                    // Uses the PetDefine format string and the model field, matching what LoadPet
                    // stores.
                    sbFullPath.Append(string.Format(PetDefine.PET_PREFAB_PATH, pet.model));
                }
                break;
            default:
                break;
        }

        return sbFullPath.ToString();
    }

    /// <summary>
    /// This synchronous loader works through Resources.Load and handles only Character; any other
    /// type is logged as an error and nothing is loaded.
    /// </summary>
    public void LoadPrefabs(PrefabType pType)
    {
        string prefabPath = PrefabManager.PATH;
        switch (pType)
        {
            case PrefabType.Character:
                prefabPath += "Character/";
                for (int i = 0; i < (int)CharacterType.Max; i++)
                {
                    GameObject prefabCharacter = Resources.Load(prefabPath + System.Enum.GetName(typeof(CharacterType), i)) as GameObject;
                    // The ContainsKey guard keeps the first prefab per index, so whichever of this
                    // method and LoadCharacter runs first wins, and the later one adds nothing for
                    // that index.
                    if (prefabCharacter != null && !characterDic.ContainsKey(i))
                    {
                        characterDic.Add(i, prefabCharacter);
                        Log.Info("Load Character Prefab path:" + prefabPath + System.Enum.GetName(typeof(CharacterType), i));
                    }
                }
                break;
            default:
                Log.Error("PrefabType Error name = " + pType.ToString());
                break;
        }
    }

    /// <summary>
    /// Returns null for an empty path, for characters, for types with no case here (Boss)
    /// and for paths that were never loaded. Callers must handle null.
    /// </summary>
    public PrefabPool GetPrefabPool(PrefabType pType, string fullPath)
    {
        if (string.IsNullOrEmpty(fullPath)) return null;
        PrefabPool rstPool = null;
        switch(pType)
        {
            case PrefabType.Character:
                break;
            case PrefabType.EnvrionmentItem:
                if (itemPrefabPoolDic.ContainsKey(fullPath))
                {
                    rstPool = itemPrefabPoolDic[fullPath];
                }
                break;
            case PrefabType.Effect:
                if (effectPrefabPoolDic.ContainsKey(fullPath))
                {
                    rstPool = effectPrefabPoolDic[fullPath];
                }
                break;
            case PrefabType.TrackBlock:
                if (blockPrefabPoolDic.ContainsKey(fullPath))
                {
                    rstPool = blockPrefabPoolDic[fullPath];
                }
                break;
            case PrefabType.Mount:
                if(mountPrefabPoolDic.ContainsKey(fullPath))
                {
                    rstPool = mountPrefabPoolDic[fullPath];
                }
                break;
            case PrefabType.Pet:
                if (petPrefabPoolDic.ContainsKey(fullPath))
                {
                    rstPool = petPrefabPoolDic[fullPath];
                }
                break;
            case PrefabType.ItemBlock:
                if (itemBlockPrefabPoolDic.ContainsKey(fullPath))
                {
                    rstPool = itemBlockPrefabPoolDic[fullPath];
                }
                break;
        }

        return rstPool;
    }

    /// <summary>
    /// Example: GetPrefabPool(Effect, id) formats the effect's config name into a path and returns
    /// the pool LoadEffect stored under it, or null when the config or the pool is missing.
    /// </summary>
    public PrefabPool GetPrefabPool(PrefabType pType, int id)
    {
        string fullPath = GetFullPathWithId(pType, id);
        return GetPrefabPool(pType, fullPath);
    }

    /// <summary>
    /// The prefab types load through coroutines, so their pools may still be empty when Init
    /// returns; only the sky foreground textures are loaded before it returns.
    /// </summary>
    public void Init()
    {
        LoadResources();
    }
    
    #region new resources load
    /// <summary>
    /// 先加载所有的预制体资源
    /// </summary>
    public void LoadResources()
    {
        // Sky is not in this list, so skyTextureDic is filled only when
        // LoadResources(PrefabType.Sky) or LoadSkyTexture is called.
        LoadResources(PrefabType.Character);
        LoadResources(PrefabType.Boss);
        LoadResources(PrefabType.TrackBlock);
        LoadResources(PrefabType.Effect);

        LoadResources(PrefabType.ItemBlock);
        LoadResources(PrefabType.Mount);
        LoadResources(PrefabType.Pet);
        LoadResources(PrefabType.EnvrionmentItem);
        // Runs synchronously through Resources.Load rather than through a coroutine and a bundle.
        LoadSkyForegroundTexture();
    }

    /// <summary>
    /// 根据类型加载
    /// </summary>
    /// <param name="prefabType"></param>
    public void LoadResources(PrefabType prefabType)
    {
        // Through the coroutine form, so the type's bundle is loaded before its prefabs are read.
        ResourceManagerEx.Singleton().StartCoroutine(IELoadResources(prefabType));
    }

    public IEnumerator IELoadResources(PrefabType prefabType)
    {
	
		// The bundle name is the enum member name, such as Effect for PrefabType.Effect. Yielding
		// the nested enumerator holds back the switch below until the bundle load finishes, and
		// the loaders then read from that bundle by name.
		yield return ResourceManagerEx.Singleton().IEAsynLoadAssetBundle(prefabType.ToString(), null);
			
		// Each loader receives a format string with a {0} slot for the config name. None, Max and
		// any type without a case skip the switch and only load and unload the bundle.
		switch (prefabType)
		{
		case PrefabType.Character:
			LoadCharacter("Prefab/Character/{0}");
			break;
		case PrefabType.Boss:
	
			LoadBoss("Prefab/Boss/{0}");
			break;
		case PrefabType.Effect:
			LoadEffect("Prefab/Environment/Effect/{0}");
			break;
		case PrefabType.EnvrionmentItem:
			LoadItem("Prefab/Environment/Item/Common/{0}");
			break;
		case PrefabType.TrackBlock:
			LoadTrackBlock("Prefab/Environment/TrackBlock/{0}");
			break;
		case PrefabType.ItemBlock:
			LoadItemBlock("Prefab/Environment/Item/ItemBlock/{0}");
			break;
		case PrefabType.Mount:
			LoadMount(MountDefine.MOUNT_PREFAB_PATH);
			break;
		case PrefabType.Sky:
			LoadSkyTexture();
			break;
		case PrefabType.Pet:
			LoadPet(PetDefine.PET_PREFAB_PATH);
			break;
		}

		// Runs only after the loader has read its prefabs, so moving it above the switch would
		// release the bundle before it is used.
		ResourceCMFun.UnLoad(prefabType.ToString(),false);
	
	}

    /// <summary>
    /// This is the bundle-based counterpart of LoadPrefabs: for each CharacterType index it formats
    /// the enum name into path and asks ResourceCMFun for the prefab from the Character bundle.
    /// </summary>
    void LoadCharacter(string path)
    {
        string assetName = string.Empty;
        for (int i = 0; i < (int)CharacterType.Max; i++)
        {
            assetName = string.Format(path, System.Enum.GetName(typeof(CharacterType), i));
            GameObject prefabCharacter = ResourceCMFun.GetPrefab(assetName, "Character") as GameObject;
            if (prefabCharacter != null && !characterDic.ContainsKey(i))
            {
                characterDic.Add(i, prefabCharacter);
                Log.Info("Load Character Prefab path:" + assetName);
            }
        }
    }

    void LoadBoss(string path)
    {
        var bossConfigList = ConfigManager.GetBossConfigList();
        // A null or empty boss list is logged and nothing is loaded.
        if(bossConfigList == null || bossConfigList.Count == 0)     
        {
            Log.Error("Load Boss Failed,For The Reason GetBossConfigList null!");
            return;
        }
        GameObject prefabBoss = null;
        string assetName = string.Empty;
        foreach(var item in bossConfigList)
        {
            // Configs without a modelName are skipped without a log.
            if(item != null && !string.IsNullOrEmpty(item.modelName))
            {
                assetName = string.Format(path,item.modelName);
                prefabBoss = ResourceCMFun.GetPrefab(assetName, "Boss") as GameObject;
                // A missing prefab and a repeated boss id both take the else branch and are logged
                // as load failures; the first prefab stored for an id is kept.
                if(prefabBoss != null && !bossDic.ContainsKey(item.id))
                {
                    GameObject.DontDestroyOnLoad(prefabBoss);                
                    bossDic.Add(item.id,prefabBoss);
                    Log.Info("Load Boss fullPath:" + assetName);
                }
                else
                {
                    Log.Error("Load Boss Failed,FullPath = " + assetName);
                }
            }
        }
    }


    void LoadEffect(string path)
    {
        List<ParticleEffectsConfig> effectList = ConfigManager.GetParticleEffectsConfigList();
        if(effectList == null || effectList.Count == 0)
        {
            Log.Error("Load ParticleEffect Prefab Failed,For The reason : Get Config Data null!");
            return;
        }
        string assetName = string.Empty;
        foreach (var item in effectList)
        {
            if (item == null || string.IsNullOrEmpty(item.name))
            {
                continue;
            }
            assetName = string.Format(path, item.name);
            GameObject prefabEffect = ResourceCMFun.GetPrefab(assetName, "Effect") as GameObject;
            if (prefabEffect != null)
            {
                GameObject.DontDestroyOnLoad(prefabEffect);
                PrefabPool pool = new PrefabPool(prefabEffect.transform);
                // Each effect pool preloads one instance.
                pool.preloadAmount = 1;
                // Two configs with the same name produce the same path, so only the first pool is
                // kept and the second is logged as a warning. The other pool loaders follow the
                // same rule.
                if (!effectPrefabPoolDic.ContainsKey(assetName))
                {
                    effectPrefabPoolDic.Add(assetName, pool);
                }
                else
                {
                    Log.Warning("Add Effect path =" + assetName + " to effectPrefabPoolDic failed,for Reason ,Already exist one!");
                }
            }
        }

    }

    void LoadTrackBlock(string path)
    {
        var blockList = ConfigManager.GetBlockBaseConfigList();
        if(blockList == null || blockList.Count == 0)
        {
            Log.Error("Load BlockBase Prefab Failed,For reason: Get Config Data null!");
            return;
        }
        string assetName = string.Empty;
        foreach(var item in blockList)
        {
            if(item == null || string.IsNullOrEmpty(item.modelName)) continue;
            assetName = string.Format(path, item.modelName);
            GameObject prefabBlock = ResourceCMFun.GetPrefab(assetName, "TrackBlock") as GameObject;
            if(prefabBlock != null)
            {
                GameObject.DontDestroyOnLoad(prefabBlock);
                PrefabPool pool = new PrefabPool(prefabBlock.transform);
                // Unlike the other pools, the preload count comes from each block config's
                // preLoadNum.
                pool.preloadAmount = item.preLoadNum;
                if (!blockPrefabPoolDic.ContainsKey(assetName))
                {
                    blockPrefabPoolDic.Add(assetName, pool);
                }
                else
                {
                    Log.Warning("Add BlockBase path =" + assetName + " to blockPrefabPoolDic failed,for Reason ,Already exist one!");
                }
            }
        }
    }

    void LoadItem(string path)
    {
        // The loader works from the id list and fetches each ItemConfig by id, so an id without a
        // config is skipped at the next check.
        var itemList = ConfigManager.GetItemConfigIdList();
        if(itemList == null || itemList.Count == 0)
        {
            Log.Error("Load Item Prefab Failed,For reason: Get Config Data null!");
            return;
        }
        string assetName = string.Empty;
        foreach(var item in itemList)
        {
            ItemConfig itemConfig = ConfigManager.GetItemConfig(item);
            if (itemConfig == null || string.IsNullOrEmpty(itemConfig.modelName)) continue;
            ItemDefine.ItemType itemType = (ItemDefine.ItemType)itemConfig.type;
            ItemDefine.ItemGeneralType itemGeneralType = ItemDefine.GetGeneralItemType(itemType);
            assetName = string.Empty;
            // The folder choice matches GetFullPathWithId. Example: an item whose type maps to
            // Obstacle, with modelName Rock, is keyed as Prefab/Environment/Obstacle/Rock.
            if(itemGeneralType == ItemDefine.ItemGeneralType.Obstacle)
            {
                assetName = string.Format("Prefab/Environment/Obstacle/{0}", itemConfig.modelName);
            }
            else if (itemGeneralType == ItemDefine.ItemGeneralType.Animal)
            {
                assetName = string.Format("Prefab/Animal/{0}", itemConfig.modelName);
            }
            else
            {
                assetName = string.Format("Prefab/Environment/Item/Common/{0}", itemConfig.modelName);
            }

            // Items load with Resources.Load rather than ResourceCMFun.GetPrefab, so they come
            // from a Resources folder and not from the bundle that IELoadResources opened.
            GameObject prefabItem = Resources.Load(assetName) as GameObject;
            if (prefabItem != null)
            {
                GameObject.DontDestroyOnLoad(prefabItem);
                PrefabPool pool = new PrefabPool(prefabItem.transform);
                // Coins preload 30 instances and every other item type preloads 1.
                int preLoadAmount = 1;
                if (itemConfig.type == (int)ItemDefine.ItemType.Coins)
                {
                    preLoadAmount = 30;
                }
                pool.preloadAmount = preLoadAmount;
                if(!itemPrefabPoolDic.ContainsKey(assetName))
                {
                    itemPrefabPoolDic.Add(assetName, pool);
                }
                else
                {
                    Log.Warning("Add Item path =" + assetName + " to itemPrefabPoolDic failed,for Reason ,Already exist one!");
                }
            }

        }

        //加载金币图片资源
        Texture2D coinTex = Resources.Load("Texture/Coin/gold_coin") as Texture2D;
        // Each coin sheet is stored under its ItemType value as the array
        // AnimationHelper.UnPackTexture returns. Add throws if the key already exists, so this
        // part runs only once per manager without error.
        if (coinTex != null)
        {
            coinTextureDic.Add((int)ItemDefine.ItemType.Coins, AnimationHelper.UnPackTexture(coinTex, 4, 4));
        }

        coinTex = Resources.Load("Texture/Coin/sliver_coin") as Texture2D;
        if (coinTex != null)
        {
            coinTextureDic.Add((int)ItemDefine.ItemType.SliverCoins, AnimationHelper.UnPackTexture(coinTex, 4, 4));
        }

        coinTex = Resources.Load("Texture/Coin/copper_coin") as Texture2D;
        if (coinTex != null)
        {
            coinTextureDic.Add((int)ItemDefine.ItemType.CopperCoins, AnimationHelper.UnPackTexture(coinTex, 4, 4));
        }
    }


    void LoadItemBlock(string path)
    {
        var itemBlockConfigList = ConfigManager.GetItemBlockConfigList();
        if (itemBlockConfigList == null || itemBlockConfigList.Count == 0)
        {
            Log.Error("Load ItemBlock Prefab Failed,For reason: Get Config Data null!");
            return;
        }
        string assetName = string.Empty;
        foreach (var item in itemBlockConfigList)
        {
            if (item == null || string.IsNullOrEmpty(item.name)) continue;
            assetName = string.Format(path, item.name);
            GameObject prefabItemBlock = ResourceCMFun.GetPrefab(assetName, "ItemBlock") as GameObject;
            if (prefabItemBlock != null)
            {
                GameObject.DontDestroyOnLoad(prefabItemBlock);
                //为itemblock加一个组件
                if (prefabItemBlock.GetComponent<ItemBlockRoot>() == null)
                {
                    prefabItemBlock.AddComponent<ItemBlockRoot>();
                }
                PrefabPool pool = new PrefabPool(prefabItemBlock.transform);
                pool.preloadAmount = 1;
                if (!itemBlockPrefabPoolDic.ContainsKey(assetName))
                {
                    itemBlockPrefabPoolDic.Add(assetName, pool);
                }
                else
                {
                    Log.Warning("Add ItemBlock path =" + assetName + " to itemBlockPrefabPoolDic failed,for Reason ,Already exist one!");
                }
            }
        }
    }

    public void LoadMount(string path)
    {
        var mountConfigList = ConfigManager.GetMountConfigList();
        if (mountConfigList == null || mountConfigList.Count == 0)
        {
            Log.Error("LoadMount Failed,For The Get MountConfig Data null!");
            return;
        }
        string assetName = string.Empty;
        foreach (var item in mountConfigList)
        {
            if (item == null || string.IsNullOrEmpty(item.name)) continue;
            assetName = string.Format(path, item.name);
            GameObject prefabMount = ResourceCMFun.GetPrefab(assetName, "Mount") as GameObject;
            if (prefabMount != null)
            {
                GameObject.DontDestroyOnLoad(prefabMount);
                // A missing MountBase only logs a warning and the prefab is pooled anyway, so code
                // that reads MountBase from a spawned mount must handle its absence.
                if (prefabMount.GetComponent<MountBase>() == null)
                {
                    Debug.LogWarning("Not find mountbase component");
                }
                PrefabPool pool = new PrefabPool(prefabMount.transform);
                pool.preloadAmount = 1;
                if(!mountPrefabPoolDic.ContainsKey(assetName))
                {
                    mountPrefabPoolDic.Add(assetName, pool);
                }
                else
                {
                    Log.Warning("Add Mount path =" + assetName + " to mountPrefabPoolDic failed,for Reason ,Already exist one!");
                }
            }
        }
    }

    public void LoadPet(string path)
    {
        var petConfigList = ConfigManager.getPetConfigList();
        if (petConfigList == null || petConfigList.Count == 0)
        {
            Log.Error("LoadMount Failed,For The Get MountConfig Data null!");
            return;
        }
        string assetName = string.Empty;
        foreach (var item in petConfigList)
        {
            // Pets are keyed by the config's model field, the same field GetFullPathWithId reads.
            if (item == null || string.IsNullOrEmpty(item.model)) continue;
            assetName = string.Format(path, item.model);
            GameObject prefabPetRes = ResourceCMFun.GetPrefab(assetName, "Pet") as GameObject;
            if (prefabPetRes != null)
            {
                GameObject.DontDestroyOnLoad(prefabPetRes);
                PrefabPool pool = new PrefabPool(prefabPetRes.transform);
                pool.preloadAmount = 1;
                if (!petPrefabPoolDic.ContainsKey(assetName))
                {
                    petPrefabPoolDic.Add(assetName, pool);
                }
                else
                {
                    Log.Warning("Add Pet path =" + assetName + " to petPrefabPoolDic failed,for Reason ,Already exist one!");
                }
            }
        }
    }

    /// <summary>
    /// 加载天空贴图
    /// </summary>
    public void LoadSkyTexture()
    {
        List<SkyConfig> skyConfigList = ConfigManager.GetSkyConfigList();
        if(skyConfigList == null || skyConfigList.Count == 0)
        {
            Log.Error("LoadSkyTexture Failed,For The Get SkyConfig Data null!");
            return;
        }

        foreach(var tmpSkyConfig in skyConfigList)
        {
            if(tmpSkyConfig != null)
            {
                // The array added on first sight of an id is replaced straight away by the one
                // LoadSkyTexture(config) returns, so a repeat call overwrites the entry with
                // freshly read textures.
                if (!skyTextureDic.ContainsKey(tmpSkyConfig.id))
                {
                    Texture2D[] texArray = new Texture2D[5];
                    skyTextureDic.Add(tmpSkyConfig.id, texArray);
                }
                skyTextureDic[tmpSkyConfig.id] = LoadSkyTexture(tmpSkyConfig);
            }
        }
    }

    /// <summary>
    /// 加载天空贴图
    /// </summary>
    /// <param name="skyConfig"></param>
    /// <returns></returns>
    public Texture2D[] LoadSkyTexture(SkyConfig skyConfig)
    {
        // A null config gives null rather than an array.
        if (skyConfig == null)
        {
            return null;
        }
        // Slots run from nearest to farthest: 0 supernearest, 1 nearest, 2 near, 3 middle, 4 far.
        // A layer with an empty name or no loaded texture stays null, so callers must check each
        // slot.
        Texture2D[] texArray = new Texture2D[5];

        Texture2D skyTex = null;
        string assetName = string.Empty;


        if (!string.IsNullOrEmpty(skyConfig.supernearest))
        {
            assetName = string.Format("Texture/Sky/Background/{0}", skyConfig.supernearest);
            // The result is cast with as, so an asset that is not a Texture2D also leaves its slot
            // null.
            skyTex = ResourceCMFun.GetTex(assetName, "Sky") as Texture2D;
            if (skyTex != null)
            {
                texArray[0] = skyTex;
            }
        }

        if (!string.IsNullOrEmpty(skyConfig.nearest))
        {
            assetName = string.Format("Texture/Sky/Background/{0}", skyConfig.nearest);
            skyTex = ResourceCMFun.GetTex(assetName, "Sky") as Texture2D;
            if (skyTex != null)
            {
                texArray[1] = skyTex;
            }
        }

        if (!string.IsNullOrEmpty(skyConfig.near))
        {
            assetName = string.Format("Texture/Sky/Background/{0}", skyConfig.near);
            skyTex = ResourceCMFun.GetTex(assetName, "Sky") as Texture2D;
            if (skyTex != null)
            {
                texArray[2] = skyTex;
            }
        }

        if (!string.IsNullOrEmpty(skyConfig.middle))
        {
            assetName = string.Format("Texture/Sky/Background/{0}", skyConfig.middle);
            skyTex = ResourceCMFun.GetTex(assetName, "Sky") as Texture2D;
            if (skyTex != null)
            {
                texArray[3] = skyTex;
            }
        }

        if (!string.IsNullOrEmpty(skyConfig.far))
        {
            assetName = string.Format("Texture/Sky/Background/{0}", skyConfig.far);
            skyTex = ResourceCMFun.GetTex(assetName, "Sky") as Texture2D;
            if (skyTex != null)
            {
                texArray[4] = skyTex;
            }
        }

        return texArray;
    }

    /// <summary>
    /// 加载前景贴图
    /// </summary>
    public void LoadSkyForegroundTexture()
    {
        List<SkyForegroundConfig> skyForegroundConfigList = ConfigManager.GetSkyForegroundConfigList();
        if (skyForegroundConfigList == null || skyForegroundConfigList.Count == 0)
        {
            Log.Error("LoadSkyForegroundTexture Failed,For The Get SkyForegroundConfig Data null!");
            return;
        }
        string path = null;
        Texture2D tex = null;
        foreach (var skyForegroundConfig in skyForegroundConfigList)
        {
            // Example: a resName of Clouds is read from Texture/Sky/Foreground/Clouds through
            // Resources.Load.
            path = string.Format("Texture/Sky/Foreground/{0}", skyForegroundConfig.resName);
            tex = Resources.Load(path) as Texture2D;
            
            if (tex != null)
            {
                skyForegroundTexDic.Add(skyForegroundConfig.id,tex);
                Log.Info("Load SkyForeground Success fullPath: " + path);
            }
            else
            {
                // A failed load is only logged, and the id is left out of skyForegroundTexDic.
                Log.Error("Load SkyForeground Failed fullPath: " + path);
            }

        }

    }
    #endregion


    /// <summary>
    /// Only Character and Boss have integer-keyed prefab dictionaries, and every other type returns
    /// null. The live dictionary is returned, so a caller's changes alter the manager's cache.
    /// </summary>
    public Dictionary<int, GameObject> GetPrefabDic(PrefabType pType)
    {
        Dictionary<int, GameObject> targetDic = null;
        switch(pType)
        {
            case PrefabType.Character:
                targetDic = characterDic;
                break;
            case PrefabType.Boss:
                targetDic = bossDic;
                break;
        }

        return targetDic;
    }

    /// <summary>
    /// TryGetValue leaves rstObj null when the character was never loaded, so callers get null
    /// instead of an exception.
    /// </summary>
    public GameObject GetCharacterPrefab(CharacterType cType)
    {
        GameObject rstObj = null;
        characterDic.TryGetValue((int)cType, out rstObj);
        return rstObj;
    }

    /// <summary>
    /// Returns null for a boss id that was never loaded.
    /// </summary>
    public GameObject GetBossPrefab(int id)
    {
        GameObject rstObj = null;
        bossDic.TryGetValue(id, out rstObj);
        return rstObj;
    }

    /// <summary>
    /// Returns the live pool dictionary for a type, or null for None, Sky and Max. Character and
    /// Boss map to their pool dictionaries here, not to the prefab dictionaries that GetPrefabDic
    /// returns.
    /// </summary>
    public Dictionary<string, PrefabPool> GetPrefabPoolDic(PrefabType prefabType)
    {
        Dictionary<string, PrefabPool> poolDic = null;
        switch (prefabType)
        {
            case PrefabType.Character:
                poolDic = characterPrefabPoolDic;
                break;
            case PrefabType.Boss:
                poolDic = bossPrefabPoolDic;
                break;
            case PrefabType.Effect:
                poolDic = effectPrefabPoolDic;
                break;
            case PrefabType.TrackBlock:
                poolDic = blockPrefabPoolDic;
                break;
            case PrefabType.EnvrionmentItem:
                poolDic = itemPrefabPoolDic;
                break;
            case PrefabType.ItemBlock:
                poolDic = itemBlockPrefabPoolDic;
                break;
            case PrefabType.Mount:
                poolDic = mountPrefabPoolDic;
                break;
            case PrefabType.Pet:
                poolDic = petPrefabPoolDic;
                break;
            default:
                break;
        }

        return poolDic;
    }

    /// <summary>
    /// Empties the listed pool dictionaries, so GetPrefabPool finds nothing for those types until a
    /// loader runs again; the loaders' ContainsKey guards then let them add the pools afresh.
    /// </summary>
    public void Clear()
    {
        itemPrefabPoolDic.Clear();
        obstaclePrefabPoolDic.Clear();
        effectPrefabPoolDic.Clear();
        blockPrefabPoolDic.Clear();
        characterPrefabPoolDic.Clear();
        mountPrefabPoolDic.Clear();
    }
}
