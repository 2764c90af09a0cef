using UnityEngine;

/// <summary>
/// Fixed layer numbers for ResourceManagerEx.
/// </summary>
public static class ResourcesLayer 
{
    /// <summary>
    /// Layer 0 holds model and config resources that must never be unloaded.
    /// </summary>
    public static int _modelConfigLayer = 0; //模型 配置资源   不允许释放掉   schemeselect 加载的
}
