/*
 * Keeps two views of asset bundles: a version record read from the local version file, keyed by
 * short bundle name and holding each bundle's full file name, size and version, and a dictionary
 * of AssetBundle objects now in memory. Loading coroutines look a bundle up in the record, build a
 * WWW URL from the local load path plus its full name, and register the result under its short
 * name. A list of in-flight names keeps the same bundle from being started twice. Adding or
 * removing a bundle writes or deletes its file and then rewrites the version file, so the record
 * and the disk stay together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// AssetBundle管理类
/// </summary>
public class AssetBundleManager
{
    //这个是应用自带的配置文件(没有进行载入操作)
    VersionsInfoIO localVerAsset        = new VersionsInfoIO();
    //载入的资源
    Dictionary<string, AssetBundle> loadAsset    = new Dictionary<string, AssetBundle>();
    //记录当前正在加载
    List <string> loading             = new List<string>();
    /// <summary>
    /// 获取载入的资源
    /// </summary>
    public Dictionary<string, AssetBundle> LoadAsset
    {
        // Hands out the same dictionary instance the manager uses, so changes made through it are
        // seen by GetAssetBundle, the unload methods and the loaders.
        get { return loadAsset; }
        // Assigning replaces the dictionary that every later load, lookup and unload works on.
        set { loadAsset = value; }
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void Initialize()
    {
        // Lookups in the record only see what this read, or what AddAssetBundleName added later,
        // so this must run before any load by name.
        LoadAssetBundleConfig();
    }
    /// <summary>
    /// 读配置表，键为资源包名字，键值为AssetBundle全名
    /// </summary>
    public void LoadAssetBundleConfig()
    {
        // Reads from the local load path. ThreadExecuteResConfigured calls this again after it
        // rewrites the version file, so the record matches the copied bundles.
        localVerAsset.LoadVersionsInfoByPath(FilePath._local_Load_Path + FilePath._localAssetVersions);
    }
    /// <summary>
    /// 清空记录
    /// </summary>
    public void Clear()
    {
        // Only the record is emptied; bundles already loaded into memory and files on disk are
        // left alone.
        localVerAsset._assetBundleOp.Clear();
        localVerAsset._versions = "-1";
    }
    /// <summary>
    /// 获取资源版本号
    /// </summary>
    public int GetResourceVer()
    {
        // Reads the numeric asset version from the record. DetectionIfCopyRes treats -1 as having
        // no local resources.
        return localVerAsset._versionsStrct._assetVer;
    }
    /// <summary>
    /// 设置服务端的资源版本
    /// </summary>
    /// <param name="ver"></param>
    public void SetVersions(string ver)
    {
        // The server version string is stored first and then the whole record is written to the
        // save path, so the value survives a restart.
        localVerAsset._versions = ver;
        localVerAsset.SaveVersionsInfoByAattribute(FilePath._local_Save_Path, FilePath._localAssetVersions);
    }
    /// <summary>
    /// 获取服务端的资源版本
    /// </summary>
    public string GetVersions()
    {
        return localVerAsset._versions;
    }
    /// <summary>
    /// 获取AssetBundle原信息
    /// </summary>
    public AssetBundleInfo GetAssetBundleInfo(string name)
    {
        // Returns null for unknown names instead of indexing. ThreadUpdateAssetBundle takes null
        // to mean the bundle is not installed locally.
        if (!localVerAsset._assetBundleOp.ContainsKey(name))
        {
            return null;
        }
        return localVerAsset._assetBundleOp[name];
    }
    /// <summary>
    /// 加载资源包
    /// </summary>
    /// <param name="name"></param>
    /// <param name="listening"></param>
    /// <returns></returns>
    public IEnumerator LoadAssetBundle(string name, ILoadResourceListening listening)
    {
		// The caller passes a full bundle name. The short key comes from whatever AssetBundleInfo
		// derives once _assetBundAllName is set. The temporary object is then replaced by the
		// record's own entry.
		AssetBundleInfo info = new AssetBundleInfo ();
		info._assetBundAllName = name;
        // No ContainsKey guard here, so the name must already be in the record.
        info = localVerAsset._assetBundleOp[info._assetBundName];
        WWW www = null;
        LoadingOneRateOfProgress progress = null;
        // Waits until Unity's caching system reports ready before any WWW is created.
        while (!Caching.ready)
        {
            yield return null;
        }
        if (!loadAsset.ContainsKey(info._assetBundName))
        {
            // False means the bundle is in flight or already loaded. The coroutine then ends
            // without calling the listener at all.
            if (!isLoadAssetBundle(info))
            {
                //资源已经存在，或者是正在下载
                Debug.Log("资源包<" + info._assetBundAllName + ">已经存在或者正在加载!");
                yield break;
            }
            www = new WWW(FilePath._local_WWW_Load_Path + info._assetBundAllName);
            // Marked in flight before the first yield, so another coroutine started in the same
            // frame sees it through isLoadAssetBundle.
            loading.Add(name);
            if (listening != null)
            {
                // A progress object is built only when there is a listener. Its total is the size
                // stored in the record.
                progress = new LoadingOneRateOfProgress();
                progress._www            = www;
                progress._progressName   = name;
                progress._maxSize        = info._size;
                AssetBundleOperateState state = new AssetBundleOperateState(progress);
                listening.BeginLoadResource(state);
            }
            //开始下载....
            yield return www;
            // On success the bundle is stored under its short name. On failure nothing is
            // registered, and the error is logged unless the name is empty.
            if (www.error == null)
            {
                AssetBundle bundle = www.assetBundle;
                loadAsset.Add(info._assetBundName, bundle);
            }
            else if (name != string.Empty)
            {
                Debug.LogError("资源包加载失败 " + name + " " + www.error);
            }
        }
        else
        {
            //避免资源包强行加载的问题(如果加载了，那肯定是代码出现了严重问题)
            Debug.LogError("重复加载资源包: " + info._assetBundName);
        }
        // The WWW is disposed here only when a progress object exists, which happens only with a
        // listener.
        if (listening != null)
        {
            if (progress != null)
            {
                progress._isEndPosition     = true;
                progress._www               = null;
                www.Dispose();
                www = null;
            }
            listening.EndLoadResource();
        }
        // Every path that reaches the end clears the in-flight mark: success, failure, or an
        // already loaded bundle.
        loading.Remove(name);
    } 
    /// <summary>
    /// 加载多个资源包(这个必须是经过版本对比后，下载到安装目录的资源包)
    /// </summary>
    /// <param name="list">资源包的AssetBundleName列表名</param>
    /// <param name="listening">监听回调</param>
    /// <returns>协程</returns>
    public IEnumerator LoadAssetBundleGroup(List<String> list, ILoadResourceListening listening)
    {
        // Loads several bundles one after another under one aggregate progress object. Each bundle
        // gets its own slot in the progress array.
        WWW www = null;
        //进度条实体类
        LoadingArryRateOfProgress progress = new LoadingArryRateOfProgress();
        AssetBundleOperateState state = new AssetBundleOperateState(progress);
        Dictionary<string, long> available = new Dictionary<string, long>();
        AssetBundleInfo info = new AssetBundleInfo();
        while (!Caching.ready)
        {
            yield return null;
        }
        //筛选本地的资源和服务器资源对比是否版本更新
        foreach (string file in list)
        {
            string bundleAllName = GetBundleAssetAllName(file);
            if (string.IsNullOrEmpty(bundleAllName))
            {
                Debug.LogError("版本信息中，不存在<" + file +">!");
                continue;
            }
            // One object is reused only to turn each full name into its short key.
            info._assetBundAllName = bundleAllName;
            if (loadAsset.ContainsKey(info._assetBundName))
            {
                //已经加载的
                continue;
            }
            //这个判定是防止损坏的版本信息文件(大部分情况下不会出现这个判定,当AB名和key不同的时候会加载错误)
            if (!localVerAsset._assetBundleOp[info._assetBundName]._assetBundAllName.Equals(info._assetBundAllName))
            {
                Debug.LogError("所记录的资源包全名<" + localVerAsset._assetBundleOp[info._assetBundName]._assetBundAllName +
                               ">，需要加载的资源包全名<" + info._assetBundAllName + ">!");
                continue;
            }
            AssetBundleInfo tempInfo = localVerAsset._assetBundleOp[info._assetBundName];
            if (!isLoadAssetBundle(tempInfo))
            {
                //资源已经存在，或者是正在下载
                Debug.LogError("资源包<" + tempInfo._assetBundAllName + ">已经存在或者正在加载!");
                continue;
            }
            loading.Add(tempInfo._assetBundAllName);
            progress._maxSize += tempInfo._size;
            // A name repeated in the list is already in flight by the time it comes round again.
            // isLoadAssetBundle then skips it, so this Add never sees a duplicate key.
            available.Add(tempInfo._assetBundName, tempInfo._size);
        }
        // With nothing to load the listener gets no BeginLoadResource, but the block below still
        // sends EndLoadResource.
        if (available.Count > 0)
        {
            Debug.Log("多重加载大小 = " + progress._maxSize);
            // One slot per accepted bundle, filled in the order the dictionary enumerates.
            progress._progressArry = new LoadingOneRateOfProgress[available.Count];
            if (listening != null)
            {
                listening.BeginLoadResource(state);
            }
            //异步下载AssetBundle资源包
            int index = 0;
            foreach (KeyValuePair<string, long> allName in available)
            {
                LoadingOneRateOfProgress oneProgress = new LoadingOneRateOfProgress();
                progress._progressArry[index]    = oneProgress;
                AssetBundleInfo tempInfo     = localVerAsset._assetBundleOp[allName.Key];
                www = new WWW(FilePath._local_WWW_Load_Path + tempInfo._assetBundAllName);
                oneProgress._www                 = www;
                oneProgress._maxSize             = tempInfo._size;
                // The aggregate progress name follows the bundle currently downloading.
                progress._progressName           = allName.Key;
                // Downloads run one at a time; the next WWW is created only after this one
                // finishes.
                yield return www;
                if (www.error != null)
                {
                    Debug.LogError(www.error);
                }
                else
                {
                    AssetBundle bundle = www.assetBundle;
                    loadAsset.Add(tempInfo._assetBundName, bundle);
                }
                oneProgress._isEndPosition = true;
		        oneProgress._www           = null;
                www.Dispose();
		        www = null;
                ++index;
                // The in-flight mark is cleared after each bundle, whether it loaded or failed.
                loading.Remove(tempInfo._assetBundAllName);
            }
        }
        if (listening != null)
        {
            if (progress != null)
            {
                // progress is never null here. This marks the whole group finished for the
                // listener.
                progress._isEndPosition = true;
            }
            listening.EndLoadResource();
        }
    }    
    /// <summary>
    /// 卸载资源包
    /// </summary>
    /// <param name="name">包名</param>
    /// <param name="unloadAllLoadedObjects"> 
    /// 设为 false 时，如果原 Bundle 加载出来的 Asset 仍有被引用（超出作用域的除外），原 Bundle 占用的内存会继续被占有，直到该 Asset 的引用被释放。
    /// 设为 true 时， 强制卸载所有加载资源，可能会引起加载的资源丢失的问题！
    /// </param>
    /// <returns>资源是否删除成功</returns>
    public bool UnloadAssetBundle(string name, bool unloadAllLoadedObjects)
    {
        // Returns false for names that are not loaded, with no other effect.
        if (!loadAsset.ContainsKey(name))
        {
            return false;    
        }
        // Unload runs before Remove, while the bundle is still reachable through the dictionary.
        loadAsset[name].Unload(unloadAllLoadedObjects);
        loadAsset.Remove(name);
        // 需要调用该 API ，原 AssetBundle 占用的内存才能被总内存真正的回收
        Log.Info("Unload: " + name + " state: " + unloadAllLoadedObjects);
        Resources.UnloadUnusedAssets();
        return true;
    }
    /// <summary>
    /// 卸载所有包
    /// </summary>
    /// <param name="bUnloadLoadedObjects">
    /// 设为 false 时，如果原 Bundle 加载出来的 Asset 仍有被引用（超出作用域的除外），原 Bundle 占用的内存会继续被占有，直到该 Asset 的引用被释放。
    /// 设为 true 时， 强制卸载所有加载资源，可能会引起加载的资源丢失的问题！
    /// </param>
    public void UnloadAllAssetBundle(bool bUnloadLoadedObjects)
    {
        // Every bundle is unloaded during the loop. The dictionary is cleared once afterwards,
        // because removing entries while enumerating a Dictionary is not allowed.
        foreach (KeyValuePair<string, AssetBundle> asset in loadAsset)
        {
            loadAsset[asset.Key].Unload(bUnloadLoadedObjects);
        }
        loadAsset.Clear();
        // Asks the .NET garbage collector to run after all references are dropped.
        System.GC.Collect();
    }
    /// <summary>
    /// 增加AssetBundle记录
    /// </summary>
    /// <param name="www"></param>
    /// <param name="assetBundle"></param>
    /// <param name="isLoad"></param>
    public void AddAssetBundleName(WWW www, AssetBundleInfo assetBundle, bool isLoad = false)
    {
        // The record entry is added before the file is saved. If saving fails the entry stays in
        // memory, but the version file is not rewritten.
        localVerAsset._assetBundleOp.Add(assetBundle._assetBundName, assetBundle);
        //保存资源包
        if (!FileManager.SaveAssetBundle(www, FilePath._local_Save_Path, assetBundle._assetBundAllName))
        {
            return;
        }
        // With isLoad, any loaded bundle of the same short name is unloaded together with its
        // objects and replaced by the downloaded one. UnloadAssetBundle just returns false when
        // none is loaded.
        if (isLoad)
        {
			UnloadAssetBundle(assetBundle._assetBundName, true);
			AssetBundle bundle = www.assetBundle;	
			loadAsset.Add(assetBundle._assetBundName, bundle);
        }
        //重新写入配置表
        localVerAsset.SaveVersionsInfoByAattribute(FilePath._local_Save_Path, FilePath._localAssetVersions);
    }
    /// <summary>
    /// 根据包名获取资源包
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public AssetBundle GetAssetBundle(string name)
    {
        // Returns null when the bundle is not in memory. It does not start a load.
        if (loadAsset.ContainsKey(name))
        {
            return loadAsset[name];
        }
        return null;
    }
    /// <summary>
    /// 删除AB包
    /// </summary>
    /// <param name="assetName"></param>
    public void RemoveAssetBundle(string assetName)
    {
        // Looks the entry up by short name; null means there is nothing to delete.
        AssetBundleInfo assetBundle = localVerAsset.GetAllNameByName(assetName);
        if(assetBundle == null){
            return;
        }
        // Removes the file from the save path before dropping the entry, then writes the smaller
        // record.
        System.IO.File.Delete(FilePath._local_Save_Path + assetBundle._assetBundAllName);
        localVerAsset._assetBundleOp.Remove(assetBundle._assetBundName);
        localVerAsset.SaveVersionsInfoByAattribute(FilePath._local_Save_Path, FilePath._localAssetVersions);
    }
    
    
    /// <summary>
    /// 指定ab包是否存在
    /// </summary>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public bool IsAssetBundleExist(string assetName)
    {
		// Checks the record only, not whether the bundle is loaded or its file exists.
		return localVerAsset._assetBundleOp.ContainsKey(assetName);
    }
    /// <summary>
    /// 返回某资源的绝对名称(AssetBundle全名)
    /// </summary>
    /// <param name="assetName">资源名称,该名称取决于ugui设置的资源名称</param>
    /// <returns>AB全名</returns>
    public string GetBundleAssetAllName(string assetName)
    {
        // Returns an empty string for unknown keys. LoadAssetBundleGroup logs and skips those.
        if (localVerAsset._assetBundleOp.ContainsKey(assetName))
        {
            return localVerAsset._assetBundleOp[assetName]._assetBundAllName;
        }
        return string.Empty;
    }
    /// <summary>
    /// 判定这个包是否加载中
    /// </summary>
    /// <param name="bundleInfo"></param>
    /// <returns></returns>
    private bool isLoadAssetBundle(AssetBundleInfo bundleInfo)
    {
        // Returns true only when the full name is not in flight and the short name is not loaded.
        // Callers treat false as a reason to skip.
        foreach (string p in loading)
        {
            if (p.Equals(bundleInfo._assetBundAllName))
            {
                return false;
            }
        }
        if (loadAsset.ContainsKey(bundleInfo._assetBundName))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 根据AB码获取资源包大小
    /// </summary>
    /// <param name="allName"></param>
    /// <returns></returns>
    private float GetAssetBundleSize(string allName)
    {
        // Derives the short name from the full name through AssetBundleInfo, looks it up, and
        // returns the stored size as a float.
        AssetBundleInfo bundle = new AssetBundleInfo();
        bundle._assetBundAllName = allName;
        return localVerAsset.GetAllNameByName(bundle._assetBundName)._size;
    }
}
