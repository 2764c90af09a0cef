/// <summary>
/// 单个资源包下载的监听
/// </summary>
public interface IDownloadListening
{
    void BeginDownload(AssetBundleOperateState state);
    void EndDownload();
}
