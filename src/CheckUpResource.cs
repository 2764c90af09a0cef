/*
 * Runs the start-up resource check as a state machine moved forward by Update, which the owner
 * calls repeatedly. StartDetection downloads the server bundle list, program version file, update
 * log and server list from the configured URL, and reads the version list shipped in
 * StreamingAssets. It then sets the end-of-config state. Update then copies the shipped bundles
 * into the save path when the local record is missing or older, and afterwards downloads bundles
 * the server marks newer, through AssetBundleManager. A worker thread for the program download can
 * set the install state, which Update acts on.
 */
using System;
using System.Net;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 软件目录树
/// 文件存储位置: External SD Card(外部SD卡)
/// |安装包名+版本号+平台名#Ver/
///      -AssetBundle
///         -抽取自己APK的资源	
///      -Procedure
///         -下载更新包#Ver
///      -Config
///         -抽取自己APK的客户端始态文件
/// </summary>

/// <summary>
/// 检测更新资源类
/// </summary>
public class CheckUpResource
{
    /// <summary>
    /// 检测更新资源时的状体状态
    /// </summary>
    private enum CheckState
    {
        /// <summary>
        /// Update acts only on the End states and CS_InstallProcedure. The in-progress values mark
        /// a running step, so repeated Update calls fall through to default until that step
        /// finishes.
        /// </summary>
        CS_NotTask,                 //无任务
        CS_LoadConfig,              //加载配置任务
        CS_EndLoadConfig,           //结束加载配置任务
        CS_CopyResource,            //拷贝应用中的资源任务
        CS_EndCopyResource,         //结束拷贝资源任务
        CS_UpdateProcedure,         //更新程序任务
        CS_EndUpdateProcedure,      //结束更新程序任务
        CS_UpdateResource,          //更新资源任务
        CS_EndUpdateResource,       //结束资源更新任务
        CS_InstallProcedure,        //安装程序
    }
    /// <summary>
    /// 存放新版本的临时资源变量
    /// </summary>
    public class ThreadParam
    {
        /// <summary>
        /// Bundles everything ThreadDownloadProcedure needs into one object, because Thread.Start
        /// passes the worker a single parameter.
        /// </summary>
        public string _str = string.Empty;             //新版本的路径
        public VersionsInfoIO _verInfo = null;              //本地的版本信息
        public ICheckResourceListening _listening = null;  //回调事件监听器
        public RateOfProgress _progress = null;        //进度条
    }
    /// <summary>
    /// APK中的资源列表
    /// </summary>
    VersionsInfoIO theInsideOfTheApkResources = new VersionsInfoIO();
    /// <summary>
    /// 最新版本的资源列表
    /// </summary>
    ServerNewestAssetBundle serverNewstAssetBundleList = new ServerNewestAssetBundle();
    /// <summary>
    /// 主程序的版本描述
    /// </summary>
    ProcedureVerionsinConfig procedureVerionsinConfig = new ProcedureVerionsinConfig();
    /// <summary>
    /// 客户端版本描述
    /// </summary>
    ClientConfig mClientConfig = new ClientConfig();
    /// <summary>
    /// 更新日志
    /// </summary>
    public string _updatelog;
    /// <summary>
    /// 服务器列表
    /// </summary>
    public string _serverList;

    /// <summary>
    /// 检测资源状态
    /// </summary>
    CheckState checkState;
    /// <summary>
    /// AssetBundle管理操作的类
    /// </summary>
    AssetBundleManager assetBundleMager;
    /// <summary>
    /// 回调监听器
    /// </summary>
    ICheckResourceListening curListening;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="assetMager">资源管理类</param>
    public CheckUpResource(AssetBundleManager assetMager)
    {
        // The client config supplies the base URL for every download and the installed program
        // version that DetectionProcedure compares against.
        mClientConfig.LoadConfigByPath("Config/" + FilePath._localConfig);
        assetBundleMager = assetMager;
    }
    /// <summary>
    /// 释放当前监听
    /// </summary>
    public void releaseCurListening()
    {
        // Later steps receive curListening from Update. Once it is cleared they get null, and
        // every step checks for null before calling it.
        curListening = null;
    }
    /// <summary>
    /// 开始检测
    /// </summary>
    /// <param name="listening">监听回调事件</param>
    public IEnumerator StartDetection(ICheckResourceListening listening)
    {
        // Set to an in-progress value first, so Update does nothing while the configuration files
        // download. CS_EndLoadConfig at the end starts the chain.
        checkState = CheckState.CS_CopyResource;
        curListening = listening;
        if (listening != null)
        {
            listening.BeginCheck();
        }
        //加载从服务器下载的资源列表  
        DownloadFileByWWW progress = new DownloadFileByWWW();
        AssetBundleOperateState state = new AssetBundleOperateState(progress);
        if (listening != null) 
        {
            listening.BeginDownloadAssetConfigFile(state);
        }
        //加载资源服务器资源列表
        WWW newstAssetBundle = new WWW(mClientConfig._url + FilePath._allNewestAsset);
        progress._www               = newstAssetBundle;	    
	    progress._progressName      = "下载资源表";
        yield return newstAssetBundle;
        // A failed download is only reported through OnError and the log. The sequence goes on,
        // and the matching data simply stays unloaded.
        if (newstAssetBundle.error == null)
        {
            serverNewstAssetBundleList.LoadByString(newstAssetBundle.text);
        }
        else
        {
            Debug.Log(newstAssetBundle.error);
            if (listening != null)
            {
                listening.OnError(newstAssetBundle.error);
            }
        }
        progress._isEndPosition     = true;
	    progress._www               = null;
		newstAssetBundle.Dispose();
        //加载程序服务器程序列表
        WWW procedure = new WWW(mClientConfig._url + FilePath._procedureVersions);
        progress._www = procedure;
		progress._isEndPosition = false;
	    progress._progressName  = "下载主程序配置";
        yield return procedure;
        if (procedure.error == null)
        {
            procedureVerionsinConfig.LoadProcedureVerConfigByString(procedure.text);
        }
        else
        {
            Debug.Log(procedure.error);
            if (listening != null)
            {
                listening.OnError(procedure.error);
            }
        }
        progress._isEndPosition = true;
        progress._www = null;
        procedure.Dispose();

        //加载应用安装包的资源
        WWW apk = new WWW(FilePath._www_StreamingAssetsPath + FilePath._localAssetBundlePath + FilePath._localAssetVersions);
        progress._www = apk;
		progress._isEndPosition = false;
        progress._progressName = "加载自带资源列表";
        yield return apk;
        if (apk.error == null)
        {
            //加载应用安装包的资源
            theInsideOfTheApkResources.LoadVersionsInfoByString(apk.text);
        }
        else
        {
            Debug.Log(apk.error);
            if (listening != null)
            {
                listening.OnError(apk.error);
            }
        }
                    //设置进度
	    progress._isEndPosition = true;
        progress._www           = null;
        apk.Dispose();
        //加载更新日志
        WWW updataLog = new WWW(mClientConfig._url + FilePath._updataLog);
        progress._www = updataLog;
        progress._isEndPosition = false;
        progress._progressName = "下载更新公告";
        yield return updataLog;
        if (updataLog.error == null)
        {
            _updatelog = updataLog.text;
        }else {
            Debug.Log(updataLog.error);
            if (listening != null)
            {
                listening.OnError(updataLog.error);
            }
        }
        progress._isEndPosition = true;
        progress._www = null;
        updataLog.Dispose();
        //加载服务器列表
        WWW serverList = new WWW(mClientConfig._url + FilePath._serverList);
        progress._www = serverList;
        progress._isEndPosition = false;
        progress._progressName = "下载服务器列表";
        yield return serverList;
        if (serverList.error == null){
            _serverList = serverList.text;
        }
        else{
            Debug.Log(serverList.error);
            if (listening != null)
            {
                listening.OnError(serverList.error);
            }
        }
        progress._isEndPosition = true;
        progress._www = null;
        serverList.Dispose();

        if (listening != null)
        {
            listening.EndDownloadAssetConfigFile();
        }
        // Hands control to Update, whose next call starts the copy check.
        checkState = CheckState.CS_EndLoadConfig;
    }
    /// <summary>
    /// 下载单个ab资源包
    /// </summary>
    /// <param name="name">ab名</param>
    /// <param name="listening">下载监听器，展示进度</param>
    /// <param name="isLoad">下载回来的ab包，是否立即加载使用</param>
    /// <returns>协程</returns>
    public IEnumerator DownloadAssetBundle(string name, IDownloadListening listening, bool isLoad)
    {
        // Names missing from the server list end the coroutine without any listener call. The
        // listener must not be null, since it is used without a check.
        if (serverNewstAssetBundleList._assetBundleOp.ContainsKey(name))
        {
            DownloadFileByWWW once = new DownloadFileByWWW();
            AssetBundleOperateState state = new AssetBundleOperateState(once);
            once._progressName              = name;
            AssetBundleOperateInfo op       = serverNewstAssetBundleList._assetBundleOp[name];
            WWW www                         = new WWW(mClientConfig._url + op._bundleInfo._assetBundAllName);
            once._www                       = www;
            listening.BeginDownload(state);
            yield return www;
            // EndDownload is sent before the error check, so each BeginDownload is always paired
            // with it.
            listening.EndDownload();
            if (www.error != null)
            {
                Debug.Log(name + ":" + www.error);
                www.Dispose();
                yield break;
            }
            // Saves the file and record entry and, when isLoad is set, registers the bundle in
            // memory.
            assetBundleMager.AddAssetBundleName(www, op._bundleInfo, isLoad);
            if (!isLoad)
            {
                // When the bundle is not kept loaded, the bundle object taken from the download is
                // unloaded, because only the saved file is needed.
                www.assetBundle.Unload(true);
            }
            www.Dispose();
        }
    }

    /// <summary>
    /// 逻辑控制
    /// </summary>
    public void Update()
    {
        // Each case sets the next state before starting work. A later call then finds an
        // in-progress state and does not start the same step again.
        switch (checkState)
        {
            case CheckState.CS_EndLoadConfig:
                checkState = CheckState.CS_CopyResource;
                DetectionIfCopyRes(curListening);
                break;
            case CheckState.CS_EndCopyResource:
                // Goes straight to CS_EndUpdateProcedure, so the next call begins the bundle
                // update.
                checkState = CheckState.CS_EndUpdateProcedure;
                break;
            //更新下载的资源
            case CheckState.CS_EndUpdateProcedure:
                checkState = CheckState.CS_UpdateResource;
                UpdateAssetBundle(curListening);
                break;
            case CheckState.CS_EndUpdateResource:
                checkState = CheckState.CS_NotTask;
                break;
            case CheckState.CS_InstallProcedure:
                checkState = CheckState.CS_NotTask;
                // Installs from the local load path plus the program name, a dot and the program
                // extension.
                InstallProcedure(FilePath._local_Load_Path + procedureVerionsinConfig._procedureName + "." + FilePath._procedureExtension); 
                break;
            default: break;
        }
    }
    /// <summary>
    /// 下载新的程序
    /// </summary>
    /// <param name="listening">监听回调类</param>
    private void DetectionProcedure(ICheckResourceListening listening)
    {
        // Both the server program config and the client config must have been read; otherwise the
        // program step is skipped.
        if (procedureVerionsinConfig._isSucceed && mClientConfig._isSucceed)
        {
            RateOfProgress rate = new RateOfProgress();
            AssetBundleOperateState state = new AssetBundleOperateState(rate);
            rate._progressName = "更新应用程序";
            if (listening != null)
            {
                listening.BeginUpdateResource(state);
            }
            // A download starts only when the server program version is higher, for example 4
            // against an installed 3. Equal or lower versions move on to the bundle update.
            if (procedureVerionsinConfig._versionsStrct._proVer > mClientConfig._versionsStrct._proVer)
            {
                ThreadParam param = new ThreadParam();
                param._str = FilePath._local_Save_Path;
                param._progress = rate;
                param._listening = listening;
                // The blocking HTTP download runs on its own thread. It reports back only by
                // changing checkState and calling the listener.
                Thread thread = new Thread(ThreadDownloadProcedure);
                thread.Start(param);
            }
            else
            {
                checkState = CheckState.CS_EndUpdateProcedure;
            }
        }
        else
        {
            checkState = CheckState.CS_EndUpdateProcedure;
        }
    }
    /// <summary>
    /// 线程下载并安装程序
    /// </summary>
    /// <param name="param">参数</param>
    private void ThreadDownloadProcedure(object param)
    {
        ThreadParam theParam = param as ThreadParam;
        RateOfProgress rate = theParam._progress;
        string proName = procedureVerionsinConfig._procedureName + "." + FilePath._procedureExtension;
        HttpWebRequest myReq = null;
        FileStream myFile = null;
        try
        {
            // If a file already saved has the expected MD5, the download is skipped and the
            // install state is set directly.
            if (ResMD5.EncryptMD5ByPath(FilePath._local_Save_Path + procedureVerionsinConfig._procedureName
                                        + "." + FilePath._procedureExtension) != procedureVerionsinConfig._md5)
            {
                myReq = (HttpWebRequest)HttpWebRequest.Create(mClientConfig._url + proName);
                if (myReq != null)
                {
                    //获取响应
                    HttpWebResponse myRep = (HttpWebResponse)myReq.GetResponse();
                    if (myRep != null)
                    {
                        // The response ContentLength becomes the progress total.
                        rate._maxSize = myRep.ContentLength;
                        float readSize = 0.0f;
                        myReq.AddRange(0);
                        myFile = new FileStream(theParam._str + proName, FileMode.Create);
                        //开始下载
                        byte[] buffer = new byte[2048];
                        Stream getStream = myRep.GetResponseStream();
                        int bytesRead = getStream.Read(buffer, 0, 2048);
                        while (bytesRead > 0)
                        {
                            myFile.Write(buffer, 0, bytesRead);
                            readSize += bytesRead;
                            bytesRead = getStream.Read(buffer, 0, 2048);
                            rate.SetProgressSize(readSize);
                        }
                        getStream.Close();
                        myFile.Close();
                        myFile = null;
                        // The finished file must match the configured MD5. A match sets the
                        // install state for Update to act on; a mismatch deletes the file and
                        // leaves the state unchanged.
                        if (ResMD5.EncryptMD5ByPath(theParam._str + proName) == procedureVerionsinConfig._md5)
                        {
                            checkState = CheckState.CS_InstallProcedure;
                        }
                        else
                        {
                            Debug.Log("MD5 mismatch: " + proName);
                            File.Delete(theParam._str + proName);
                        }
                    }
                    myReq.Abort();
                }
            }
            else
            {
                checkState = CheckState.CS_InstallProcedure; 
            }
        }
        catch (System.Exception e)
        {
            // Any exception is logged, the request is aborted and the file is closed. checkState
            // is not changed.
            Debug.Log(e.Message);
            if (myReq != null)
            {
                myReq.Abort();
            }
            if (myFile != null)
            {
                myFile.Close();
            }
        }
		// The listener is called on the worker thread, whatever the outcome.
		if (theParam._listening != null)
		{
		    theParam._listening.EndUpdateResource(); 
		}
    }
    /// <summary>
    /// 安装程序
    /// </summary>
    /// <param name="proName">程序名</param>
    /// <returns></returns>
    private bool InstallProcedure(string proName)
    {
        // Attaches the thread to the Java VM, fetches the current activity and builds the Java
        // class named here with it. It then calls Install with the file path and returns true
        // without checking any result.
        AndroidJNI.AttachCurrentThread();
        AndroidJavaClass AJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject AJO = AJC.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject theObj = new AndroidJavaObject("com.unity3d.androidplugin.InstallApk", AJO) as AndroidJavaObject;
        theObj.Call("Install", proName);
        theObj.Dispose();
        return true;
    }
    /// <summary>
    /// 从APK资源拷贝并解压到指定沙盒位置
    /// </summary>
    /// <param name="listening">监听回调类</param>
    private void DetectionIfCopyRes(ICheckResourceListening listening)
    {
        
        // Copying happens when the local asset version is -1 or below the shipped one. For
        // example, local 2 with shipped 3 copies, while local 5 with shipped 3 skips.
        if (assetBundleMager.GetResourceVer() == -1 || assetBundleMager.GetResourceVer()  < theInsideOfTheApkResources._versionsStrct._assetVer)
        {
            // The record is cleared and the whole save directory deleted, so no stale bundle files
            // stay beside the copied ones.
            assetBundleMager.Clear();
            if (Directory.Exists(FilePath._local_Save_Path))
            {
                Directory.Delete(FilePath._local_Save_Path, true);
            }
            // Runs on the ResourceManagerEx singleton, since this plain class cannot start
            // coroutines itself.
            ResourceManagerEx.Singleton().StartCoroutine(ThreadExecuteResConfigured(listening));
        }
        else
        {
            checkState = CheckState.CS_EndCopyResource;
        }
    }
    /// <summary>
    /// 协程拷贝并解压应用自带的资源
    /// </summary>
    /// <param name="listening">监听回调类</param>
    IEnumerator ThreadExecuteResConfigured(ICheckResourceListening listening)
    {
        //资源解压进度条
        LoadingArryRateOfProgress loadPro = new LoadingArryRateOfProgress();
        loadPro._progressName = "解压资源（不消耗流量）";
        AssetBundleOperateState state = new AssetBundleOperateState(loadPro);
        //清理储存空间
        Caching.CleanCache();
        while (!Caching.ready)
        {
            yield return null;
        }
        //准备工作
        loadPro._maxSize = theInsideOfTheApkResources._size;
        Debug.Log("全部资源大小: " + loadPro._maxSize);
        loadPro._progressArry = new LoadingOneRateOfProgress[theInsideOfTheApkResources._assetBundleOp.Count];
        if (listening != null)
        {
            listening.BeginPrepareResource(state);
        }
        //拷贝并解压资源
        int index = 0;
        List<String> noExistAsset = new List<string>();
        foreach (KeyValuePair<string, AssetBundleInfo> assetInfo in theInsideOfTheApkResources._assetBundleOp)
        {
            LoadingOneRateOfProgress oneProgress = new LoadingOneRateOfProgress();
            loadPro._progressArry[index] = oneProgress;
            WWW www = new WWW(FilePath._www_StreamingAssetsPath +
                FilePath._localAssetBundlePath + assetInfo.Value._assetBundAllName);
            oneProgress._www = www;
            oneProgress._maxSize = assetInfo.Value._size;
            // Bundles are read one at a time from StreamingAssets.
            yield return www;
            oneProgress._isEndPosition = true;
            oneProgress._www = null;
            if (www.error != null)
            {
                Debug.LogError(assetInfo.Value._assetBundAllName + ": " + www.error);
                // Failed keys are only collected here, because removing them inside the foreach
                // would change the collection being enumerated.
                noExistAsset.Add(assetInfo.Key);
                
            }
            else
            {
                // Writes the bundle file and record entry. The bundle object is then unloaded,
                // because only the copy on disk is needed.
                assetBundleMager.AddAssetBundleName(www, assetInfo.Value, false);
                www.assetBundle.Unload(true);
            }
            www.Dispose();
            ++index;
        }
        for (int i = 0; i < noExistAsset.Count; ++i)
        {
            theInsideOfTheApkResources.RemoveAssetBundleInfo(noExistAsset[i]);
        }
        //重新写入配置表
        if (theInsideOfTheApkResources._versionsStrct._assetVer != -1)
        {
            theInsideOfTheApkResources.SaveVersionsInfoByAattribute(FilePath._local_Save_Path, FilePath._localAssetVersions);
        }
        //重新读取资源
        assetBundleMager.LoadAssetBundleConfig();
        loadPro._isEndPosition  = true;
        if (listening != null)
		{
		    listening.EndPrepareResource(); 
		}
        // Hands control back to Update, whose next call moves on to the bundle update.
        checkState = CheckState.CS_EndCopyResource;
    }
    /// <summary>
    /// 更新资源
    /// </summary>
    /// <param name="listening">监听回调事件</param>
    private void UpdateAssetBundle(ICheckResourceListening listening)
    {
        ResourceManagerEx.Singleton().StartCoroutine(ThreadUpdateAssetBundle(listening));
    }
    /// <summary>
    /// 协程实现更新
    /// </summary>
    /// <param name="listening">监听回调</param>
    /// <returns></returns>
    IEnumerator ThreadUpdateAssetBundle(ICheckResourceListening listening)
    {
        // When the server list was not read, no bundles are checked. The state still ends and
        // EndCheck is still sent.
        if (serverNewstAssetBundleList._isReadSucceed)
        {
            //需要下载的资源
            List<AssetBundleInfo> download              = new List<AssetBundleInfo>();
            DownloadGroupRateOfProgressByWWW progress   = new DownloadGroupRateOfProgressByWWW();
            AssetBundleOperateState state               = new AssetBundleOperateState(progress);
            progress._maxSize                           = 0;
            progress._progressName                      = "开始更新资源";
            while (!Caching.ready)
            {
                yield return null;
            }
            foreach (KeyValuePair<string, AssetBundleOperateInfo> opInfo in serverNewstAssetBundleList._assetBundleOp)
            {
                // A null result means the bundle is not installed locally. AssetIsUpdate decides
                // what that means.
                AssetBundleInfo assetInfo = assetBundleMager.GetAssetBundleInfo(opInfo.Key);
                //验证当前资源是否需要更新
                if (AssetIsUpdate(assetInfo, opInfo.Value))
                {
                    download.Add(opInfo.Value._bundleInfo);
                    progress._maxSize += opInfo.Value._bundleInfo._size;
                }
            }
            //判断是否需要更新
            if (serverNewstAssetBundleList._versionsStrct._assetVer > assetBundleMager.GetResourceVer() && download.Count > 0)
            {
                progress._progressArry = new DownloadFileByWWW[download.Count];
                if (listening != null)
                {
                    listening.BeginUpdateResource(state);
                }
                
                int index = 0;
                bool allSucceed = true;
                foreach (AssetBundleInfo info in download)
                {
                    Debug.Log("开始下载：" + info._assetBundAllName);
                    //加载
                    WWW www = new WWW(mClientConfig._url + info._assetBundAllName);
                    //进度条
                    DownloadFileByWWW oneProgress = new DownloadFileByWWW();
                    progress._progressArry[index] = oneProgress;
                    oneProgress._www        = www;
                    oneProgress._maxSize    = info._size;
                    // Downloads run one at a time, each filling its own progress slot.
                    yield return www;
                    if (www.error != null)
                    {
                        Debug.Log(info._assetBundAllName + ":" + www.error);
                        // A failed bundle keeps its old file and record entry. The flag stops the
                        // new version from being saved.
                        allSucceed = false;
                        ++index;
                        continue;
                    }
                    else
                    {
                        // The old file and record entry are removed first, so AddAssetBundleName
                        // can add an entry with the same short name.
                        assetBundleMager.RemoveAssetBundle(info._assetBundName);
                        assetBundleMager.AddAssetBundleName(www, info, false);
                        //说明下载完
                        oneProgress._isEndPosition = true; 
                        oneProgress._www = null;
                        www.assetBundle.Unload(true);
                        www.Dispose();
                        ++index;
                    }
                }
                if (allSucceed)
                {
                    // The server version string is saved only if every download succeeded, so a
                    // partial update leaves the stored version unchanged.
                    assetBundleMager.SetVersions(serverNewstAssetBundleList._versions);
                }
                if (listening != null)
                {
                    listening.EndUpdateResource();
                }
            }
        }
        // Reached on every path through the coroutine, so Update returns to CS_NotTask and the
        // listener always gets EndCheck.
        checkState = CheckState.CS_EndUpdateResource;
        if (listening !=null)
        {
            listening.EndCheck();    
        }
    }
    /// <summary>
    /// 这个资源是否需要更新
    /// 判断标准：(当前AB信息不存在，或者服务器最新版的AB信息大于当前编号)
    /// </summary>
    /// <param name="localInfo">本地的AB信息实体类</param>
    /// <param name="server">服务器的AB信息实体类</param>
    /// <returns>ab包是否更新</returns>
    private bool AssetIsUpdate(AssetBundleInfo localInfo, AssetBundleOperateInfo server)
    {
        // A bundle missing locally is fetched only when the server operation is Op_Update. Any
        // other operation on a missing bundle returns false.
        if (localInfo == null)
        {
            if (server._operate == AssetBundleOperate.Op_Update)
            { 
                return true;
            }
        }
        else
        {
            Versions serverVsn      = server._bundleInfo._versionsStrct;
            Versions clientVsn      = localInfo._versionsStrct;
            // Each part is compared on its own, and any higher one is enough. For example, server
            // 1.2.5 against local 2.2.3 returns true, because 5 is greater than 3.
            if (serverVsn._bigVer >   clientVsn._bigVer ||
                serverVsn._proVer >   clientVsn._proVer ||
                serverVsn._assetVer > clientVsn._assetVer) 
            {
                return true;
            }
        }
        return false;
    }
}
