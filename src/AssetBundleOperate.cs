/// <summary>
/// Two operation kinds, with Op_Update at 0 and so the default value.
/// </summary>
public enum AssetBundleOperate
{
	Op_Update,
	Op_UseDownload
}
