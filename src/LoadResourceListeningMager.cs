/*
 * Sends the events for load start, load end and load error to every registered listener. It is
 * itself a listener, so it can stand in for a single one.
 */
using System.Collections.Generic;
using UnityEngine;

//加载资源监听管理类，管理所以资源加载监听类
public class LoadResourceListeningMager : ILoadResourceListening
{
    private List<ILoadResourceListening> listeningList = new List<ILoadResourceListening>();

    public void Add(ILoadResourceListening listening)
    {
        listeningList.Add(listening);
    }

    public void Remove(ILoadResourceListening listening)
    {
        listeningList.Remove(listening);
    }

    //加载资源开始
    public void BeginLoadResource(AssetBundleOperateState state)
    {
        // Listeners are called in the order they were added, and changing the list inside a
        // callback makes this loop throw.
        foreach (ILoadResourceListening listening in listeningList)
        {
            listening.BeginLoadResource(state);
        }
    }

    //加载资源结束
    public void EndLoadResource()
    {
        foreach (ILoadResourceListening listening in listeningList)
        {
            listening.EndLoadResource();
        }
    }

    //加载资源出错
    public bool OnLoadError(string messg)
    {
        // Return values from listeners are ignored, and the result is always false.
        foreach (ILoadResourceListening listening in listeningList)
        {
            listening.OnLoadError(messg);
        }
        return false;
    }
}
