/// <summary>
/// 资源检查更新过程的监听:检查开始/结束,下载资源配置表,准备资源,更新资源,出错
/// </summary>
public interface ICheckResourceListening
{
    void BeginCheck();
    void BeginDownloadAssetConfigFile(AssetBundleOperateState state);
    void EndDownloadAssetConfigFile();
    void BeginPrepareResource(AssetBundleOperateState state);
    void EndPrepareResource();
    void BeginUpdateResource(AssetBundleOperateState state);
    void EndUpdateResource();
    void EndCheck();
    /// <summary>
    /// OnError receives the error text and is the only callback here that returns a bool; what that
    /// bool means is left to the code that raises it.
    /// </summary>
    bool OnError(string messg);
}
