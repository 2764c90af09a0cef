/// <summary>
/// Pairs one bundle's description with the operation code read for it.
/// </summary>
public class AssetBundleOperateInfo
{
    public AssetBundleInfo _bundleInfo;//资源包信息
    public AssetBundleOperate _operate;//操作符
}
