/*
 * Lets code without its own MonoBehaviour start coroutines and delayed calls on this component,
 * reached through the static Instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 挂在Main上的后台协程宿主:给非MonoBehaviour的代码跑协程,延迟调用方法
/// </summary>
public class BackgroundWorker : MonoBehaviour
{
    public delegate void DelayRunMethod();

    public static BackgroundWorker Instance = null;

    void Awake()
    {
        // The last component to wake wins; before that, Instance is null.
        Instance = this;
    }

    /// <summary>
    /// delay秒(游戏时间)之后调用method
    /// </summary>
    public void Play(float delay, DelayRunMethod method)
    {
        StartCoroutine(DelayRun(delay, method));
    }

    IEnumerator DelayRun(float delay, DelayRunMethod method)
    {
        // Scaled game time: a zero Time.timeScale holds the call back.
        yield return new WaitForSeconds(delay);
        if (method != null)
        {
            method();
        }
    }

    /// <summary>
    /// 等待seconds秒的协程
    /// </summary>
    public IEnumerator WaitForSeconds(int seconds)
    {
        yield return new WaitForSeconds(seconds);
    }
}
