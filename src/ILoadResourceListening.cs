/// <summary>
/// 资源加载过程的监听
/// </summary>
public interface ILoadResourceListening
{
    void BeginLoadResource(AssetBundleOperateState state);
    void EndLoadResource();
    /// <summary>
    /// Receives the error text and, unlike the other two callbacks, returns a bool.
    /// </summary>
    bool OnLoadError(string messg);
}
