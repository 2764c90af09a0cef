/*
 * Forwards each resource-check event to every registered listener in the order they were added. It
 * implements the same listener interface, so it can be passed to code that expects a single
 * listener. The events cover the start and end of the whole check, the config download,
 * preparation and update, plus errors.
 */
using System.Collections.Generic;
using UnityEngine;

//资源检查监听管理，负责管理所有的资源监听器
public class CheckResourceListeningMager : ICheckResourceListening 
{
    /// <summary>
    /// A listener added twice is called twice, and Remove drops only its first entry.
    /// </summary>
    private List<ICheckResourceListening> listeningList = new List<ICheckResourceListening>();

    public void Add(ICheckResourceListening listening)
    {
        listeningList.Add(listening);
    }

    public void Remove(ICheckResourceListening listening)
    {
        listeningList.Remove(listening);
    }

    //开始了检查资源
    public void BeginCheck()
    {
        // Adding or removing listeners from inside a callback changes the list during this
        // foreach, and the enumerator then throws InvalidOperationException; the same holds for
        // every loop below.
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.BeginCheck();
        }
    }

    //开始了资源下载
    public void BeginDownloadAssetConfigFile(AssetBundleOperateState state)
    {
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.BeginDownloadAssetConfigFile(state);
        }
    }

    //结束了资源下载
    public void EndDownloadAssetConfigFile()
    {
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.EndDownloadAssetConfigFile();
        }
    }

    public void BeginPrepareResource(AssetBundleOperateState state)
    {
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.BeginPrepareResource(state);
        }
    }


    public void EndPrepareResource()
    {
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.EndPrepareResource();
        }
    }

    //开始资源更新（包括小文件覆盖一个大文件）
    public void BeginUpdateResource(AssetBundleOperateState state)
    {
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.BeginUpdateResource(state);
        }
    }

    //资源更新完毕
    public void EndUpdateResource()
    {
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.EndUpdateResource();
        }
    }

    //资源检查完毕且正确
    public  void EndCheck()
    {
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.EndCheck();
        }
        Debug.Log("结束了");
    }

    //捕获错误
    public bool OnError(string messg)
    {
        // Whatever the listeners return is ignored, and false is always returned.
        foreach (ICheckResourceListening listening in listeningList)
        {
            listening.OnError(messg);
        }
        Debug.Log("结束了");
        return false;
    }

}
