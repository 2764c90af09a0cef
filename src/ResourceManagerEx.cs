/*
 * Keeps one persistent resource manager that wraps an AssetBundleManager and a CheckUpResource,
 * and exposes bundle loading, unloading, download and version queries. Assets loaded from bundles
 * are cached in numbered layers, each a dictionary from file name to object, so a whole layer can
 * be released at once; lookups by name scan every layer. Singleton() creates the object on demand,
 * Awake rejects duplicates and keeps the first alive across scenes, and Update forwards each frame
 * to CheckUpResource. Loading methods start coroutines on this component and report completion
 * through the listener passed in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;



public class ResourceManagerEx : MonoBehaviour
{
    /// <summary>
    /// When false, IEAsynLoadAssetBundle loads nothing and only reports completion to its listener.
    /// </summary>
    public bool isAseetBundleMode = false;

    private static ResourceManagerEx _singleton;

    private AssetBundleManager assetBundleMager = null;
    private CheckUpResource checkUpResource = null;

    /// <summary>
    /// Cache bucket: _layer repeats its key in assetBundleLayer, and _objecs maps file names to
    /// loaded objects.
    /// </summary>
    private class AssetBundleLayer
    {
        public int _layer;
        public Dictionary<string, Object> _objecs;
    };
    private Dictionary<int, AssetBundleLayer> assetBundleLayer = new Dictionary<int, AssetBundleLayer>();
    
    void Awake()
    {
        // A second instance destroys its own GameObject and returns before creating any managers,
        // so only the first instance's managers exist.
        if (_singleton != null)
        {
            Destroy(gameObject);
            return;
        }
        
        assetBundleMager = new AssetBundleManager();
        checkUpResource = new CheckUpResource(assetBundleMager);

        // The save directory is created here so it exists before assetBundleMager.Initialize runs.
        if (!Directory.Exists(FilePath._local_Save_Path))
        {
            Directory.CreateDirectory(FilePath._local_Save_Path);
        }
        
        _singleton = this;

        assetBundleMager.Initialize();

        DontDestroyOnLoad(gameObject);      
    }

    void Start()
    {
        Debug.Log("Application.dataPath =" + Application.dataPath);
        Debug.Log("persistentDataPath = " + Application.persistentDataPath);
        Debug.Log("streamingAssetsPath = " + Application.streamingAssetsPath);
    }

    void Update()
    {
        if (null == checkUpResource) return;
        checkUpResource.Update();
    }
    public void StartDetection(ICheckResourceListening listening)
    {
        StartCoroutine(checkUpResource.StartDetection(listening));
    }
    public void releaseCurListening()
    {
        checkUpResource.releaseCurListening();
    }
    public static ResourceManagerEx Singleton()
    {
        // AddComponent runs Awake at once, and Awake already stores the new instance; this
        // assignment repeats it.
        if (_singleton == null)
        {
            GameObject root = new GameObject("ResourceManager");
            _singleton = root.AddComponent<ResourceManagerEx>();
        }
        return _singleton;
    }
    public static void Clear()
    {
        // Only the static reference is dropped; the existing GameObject is not destroyed here, so
        // the next Singleton() call creates a fresh manager.
        _singleton = null;   
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //********* 异步加载资源包
    public string GetAssetsBundleFullName(string szBundleName)
    {
        return assetBundleMager.GetBundleAssetAllName(szBundleName);
    }
    /// <summary>
    /// Resolves the resource name to its bundle's full name, starts loading that bundle, and
    /// returns the full name at once, before loading completes.
    /// </summary>
    public string AsynLoadAssetBundleByResourcesName(string resourcesName, ILoadResourceListening listenig)
    {
        string strFullName = GetResourceAllName(resourcesName);
        StartCoroutine(assetBundleMager.LoadAssetBundle(strFullName, listenig));
        return strFullName; //返回 全局名
    }
    public void AsynLoadAssetBundle(string bundle, ILoadResourceListening listenig)
    {
        string strFullName = assetBundleMager.GetBundleAssetAllName(bundle);
        StartCoroutine(assetBundleMager.LoadAssetBundle(strFullName, listenig));
    }
    public Coroutine IEAsynLoadAssetBundle(string bundle, ILoadResourceListening listenig = null)
    {
        // In bundle mode the returned Coroutine can be yielded to wait for the load. Otherwise the
        // listener is told at once that loading ended and null is returned, which a caller's yield
        // treats as a one-frame wait.
        if (isAseetBundleMode)
        {
            string strFullName = assetBundleMager.GetBundleAssetAllName(bundle);
            return StartCoroutine(assetBundleMager.LoadAssetBundle(strFullName, listenig));
        }
        else
        {
            if (listenig != null)
                listenig.EndLoadResource();
        }
        return null;
    }
    public void AsynLoadAssetBundleGroup(List<string> group, ILoadResourceListening listenig)
    {
        StartCoroutine(assetBundleMager.LoadAssetBundleGroup(group, listenig));
    }
    public Coroutine IEAsynLoadAssetBundleGroup(List<string> group, ILoadResourceListening listenig)
    {
        return StartCoroutine(assetBundleMager.LoadAssetBundleGroup(group, listenig));
    }
    //释放指定AssetBundle
    public void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects = true)
    {
        assetBundleMager.UnloadAssetBundle(assetBundleName, unloadAllLoadedObjects);
    }
    //释放所有 的AssetBundle
    public void UnloadAllAssetsBundle(bool bUnloadLoadedObjects)
    {
        assetBundleMager.UnloadAllAssetBundle(bUnloadLoadedObjects);
    }
    //释放assetBundle加载过的层次
    public void UnloadLayerAssetBundle(int layer)
    {
        Debug.Log("释放一个层次资源 = " + layer);
        // Clearing the dictionary leaves the layer entry in place, so later adds to that layer
        // reuse it; an unknown layer is ignored.
        if (assetBundleLayer.ContainsKey(layer))
        {
            assetBundleLayer[layer]._objecs.Clear();
        }
    }
    //释放一些不用的资源
    public void UnloadLeisureAssetBundle()
    {
        Debug.Log("清空下没用的资源");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    //异步加载资源
    public void AsynLoadResources(string fileName, int layer, ILoadResourceListening listenig)
    {
        StartCoroutine(AsynLoad(fileName, layer, listenig));
    }
    public void AsynLoadResourcesGroup(List<string> list, int layer, ILoadResourceListening listenig)
    {
        StartCoroutine(AsynLoadGroup(list, layer, listenig));
    }
    //调用异步加载后 如果关系到异常退出问题 可以卸载取出
    public Object LoadResourcesFromLayer(string fileName, int layer)
    {
        // Asking for an unknown layer creates an empty one, so this returns null and leaves that
        // layer registered.
        AssetBundleLayer cAssetBundleLayer = GetAssetBundleLayer(layer, true);
        if (cAssetBundleLayer._objecs.ContainsKey(fileName))
        {
            return cAssetBundleLayer._objecs[fileName];
        }
        return null;
    }
    /// <summary>
    /// 从assetbundle中 读取资源物体 resName要读取的物体名字   pathName assetbundle路径
    /// </summary>
    public Object LoadResources(string pathName, string resName)
    {
        // The layer cache is checked first by pathName, and only a miss looks in an already loaded
        // bundle. Nothing is loaded here, so null comes back when the bundle is not in memory.
        Object obj = GetResource(pathName);
        if (obj != null) return obj;
        if (string.IsNullOrEmpty(resName))
        {
            Debug.LogError("资源包名称不能为空");
            return null;
        }
        AssetBundleInfo bundleinfo = new AssetBundleInfo();
        bundleinfo._assetBundAllName = GetResourceAllName(resName);
        AssetBundle assetBundle = assetBundleMager.GetAssetBundle(bundleinfo._assetBundName);
        if (assetBundle == null) return null;
        obj = assetBundle.Load(pathName, typeof(Object));
        return obj;
    }
    public bool IsExistAssetBundle(string assetBundleName)
    {
        return assetBundleMager.IsAssetBundleExist(assetBundleName);
    }
    public bool IsAssetBundleLoadOK(string assetBundleName)
    {
        return assetBundleMager.GetAssetBundle(assetBundleName) != null;
    }
    public bool DownloadAssetBundle(string assetBundleName, IDownloadListening listening, bool isLoad)
    {
        // Returns false without downloading when the bundle already exists, and true once the
        // download coroutine has been started.
        if (IsExistAssetBundle(assetBundleName))
        {
            return false;
        }
        StartCoroutine(checkUpResource.DownloadAssetBundle(assetBundleName, listening, isLoad));
        return true;
    }
    IEnumerator AsynLoad(string fileName, int layer, ILoadResourceListening listenig)
    {
        // If the bundle is already in memory, the object is cached straight away. Otherwise this
        // waits for LoadAssetBundle, which receives the listener, then caches the object and
        // unloads the bundle with false.
        AssetBundleInfo assetinfo = new AssetBundleInfo();
        assetinfo._assetBundAllName = GetResourceAllName(fileName);
        AssetBundle assetBundle = assetBundleMager.GetAssetBundle(assetinfo._assetBundName);
        if (assetBundle != null)
        {
            Object obj = assetBundle.Load(fileName);
            if (obj != null)
            {
                AddResourceToLayer(fileName, obj, layer);
            }
            // The bundle manager is not called here, so the listener is told loading has ended
            // before returning.
            if (listenig != null)
                listenig.EndLoadResource();
            yield break;
        }
        yield return StartCoroutine(assetBundleMager.LoadAssetBundle(assetinfo._assetBundAllName, listenig));

        assetBundle = assetBundleMager.GetAssetBundle(assetinfo._assetBundName);
        if (assetBundle != null)
        {
            Object obj = assetBundle.Load(fileName);
            if (obj != null)
            {
                AddResourceToLayer(fileName, obj, layer);
            }
            assetBundleMager.UnloadAssetBundle(assetinfo._assetBundName, false); //用完就 卸载掉 提升内存
        }
    }
    IEnumerator AsynLoadGroup(List<string> list, int layer, ILoadResourceListening listenig)
    {
        // assetBundleGroup maps each bundle full name to the file names it must supply.
        // assetBundleNameGroup lists only bundles not yet loaded, so each one is requested once.
        Dictionary<string, List<string> > assetBundleGroup = new Dictionary<string, List<string>>();
        List<string> assetBundleNameGroup = new List<string>();
        List<string> wantLoad = AttemptLoadGroupAsset(list, layer); //返回的是 没加载的

        AssetBundleInfo assetinfo = new AssetBundleInfo();
        foreach (string fileName in wantLoad)
        {
            List<string> filelist = null;
            string assetName = GetResourceAllName(fileName); //找AssetBundle全名
            if (assetBundleGroup.ContainsKey(assetName)) filelist = assetBundleGroup[assetName];
            else
            {
                filelist = new List<string>();
                assetBundleGroup.Add(assetName, filelist);
                // Checked only the first time a bundle name is seen, so a bundle shared by several
                // files is added to the load list at most once.
                if (!assetBundleMager.GetAssetBundle(assetName)) assetBundleNameGroup.Add(assetName); //没加载 才需要 记录下 需要下载的AssetBundleName
            }
            filelist.Add(fileName);
        }
        // Waits for the whole group of missing bundles before any file is read, so the loop below
        // runs only after the group has been processed.
        yield return StartCoroutine(assetBundleMager.LoadAssetBundleGroup(assetBundleNameGroup, listenig));

        //加载东西 放置在 指定层次
        foreach (var pair in assetBundleGroup)
        {
            assetinfo._assetBundAllName = pair.Key;
            AssetBundle assetBundle = assetBundleMager.GetAssetBundle(assetinfo._assetBundName);
            // A bundle still missing after the group load is skipped, and its files stay uncached.
            if (assetBundle != null)
            {
                foreach (string fileName in pair.Value)
                {
                    Object obj = assetBundle.Load(fileName);
                    if (obj != null)
                    {
                        AddResourceToLayer(fileName, obj, layer);
                    }
                }
                // This runs after the file loop, so the bundle is closed only once every file
                // has been read.
                assetBundleMager.UnloadAssetBundle(assetinfo._assetBundName, false); //用完就 卸载掉 提升内存
            }
        }
    }
    //不考虑层数不能重复     区分层次 是为了方便 卸载
    AssetBundleLayer GetAssetBundleLayer(int layer, bool isCreate = true)
    {
        AssetBundleLayer cmp = null;
        if (assetBundleLayer.ContainsKey(layer))
        {
            cmp = assetBundleLayer[layer];
            // A layer whose dictionary is null gets a new one, so callers may index _objecs
            // without a null check.
            if (assetBundleLayer[layer]._objecs == null) //为空就创建
            {
                assetBundleLayer[layer]._objecs = new Dictionary<string, Object>();
            }
        }
        else if(isCreate)
        {
            cmp = new AssetBundleLayer();
            cmp._layer = layer;
            cmp._objecs = new Dictionary<string, Object>();
            assetBundleLayer.Add(cmp._layer, cmp);
        }
        return cmp;
    }
    bool IsResourceExist(string str)
    {
        return GetResource(str) != null;
    }
    bool IsResourceExist(Object obj)
    {
        foreach (var pair in assetBundleLayer)
        {
            foreach (var tu in pair.Value._objecs)
            {
                if (tu.Value == obj) return true;
            }
        }
        return false;
    }
    Object GetResource(string fileName)
    {
        // Linear search over all layers. When the same file name sits in several layers, whichever
        // one Dictionary enumeration reaches first is returned.
        foreach (var pair in assetBundleLayer)
        {
            foreach (var tu in pair.Value._objecs)
            {
                if (tu.Key == fileName) return tu.Value;
            }
        }
        return null;
    }
    bool AddResourceToLayer(string fileName, Object objec, int layer)
    {
        AssetBundleLayer cmp = GetAssetBundleLayer(layer);
        // Duplicate names within one layer are refused and the first object is kept; the same name
        // may still appear in other layers.
        if (cmp._objecs.ContainsKey(fileName)) return false;
        cmp._objecs.Add(fileName, objec);
        return true;
    }
    //检测资源是否已经加载了 存在就直接加入层次                                   没存在的文件名称
    List<string> AttemptLoadGroupAsset(List<string> group, int nLayer)
    {
        AssetBundleInfo assetinfo = new AssetBundleInfo();
        List<string> wantLoad = new List<string>(); //没找到资源

        foreach (string e in group)
        {
            Object obj = GetResource(e);
            // Already cached in another layer: the same object is also registered under nLayer, so
            // releasing either layer leaves it listed in the other.
            if (obj != null)
            {
                AddResourceToLayer(e, obj, nLayer);
                continue;
            }
            assetinfo._assetBundAllName = GetResourceAllName(e);
            AssetBundle assetBundle = assetBundleMager.GetAssetBundle(assetinfo._assetBundName);
            // Bundles already in memory are read right away and are not unloaded afterwards,
            // unlike the ones AsynLoadGroup loads.
            if (assetBundle != null) //已经加载 的AssetBundle
            {
                obj = assetBundle.Load(e);
                AddResourceToLayer(e, obj, nLayer);
            }
            else wantLoad.Add(e);
        }
        return wantLoad;
    }

    //*************************** 资源路径相关 ***********************//
    public string GetMainProcedureVerionsin()
    {
        return _mainProcedureVerionsin;
    }
    //获取地址
    public string _updatelog { get { if (checkUpResource == null) return string.Empty; return checkUpResource._updatelog; } }
    /// <summary>
    /// Like _updatelog, these return the empty string when the manager they read from has not been
    /// created.
    /// </summary>
    public string _serverList { get { if (checkUpResource == null) return string.Empty; return checkUpResource._serverList; } }
    //获取资源版本状态
    public string _versions { get { if (assetBundleMager == null) return string.Empty; return assetBundleMager.GetVersions(); } }
    //获取全名
    public string GetResourceAllName(string resName)
    {
        return assetBundleMager.GetBundleAssetAllName(resName);
    }

    public static string _mainProcedureVerionsin = "4";  //主程序版本名
}
