using UnityEngine;
using System.IO;

/// <summary>
/// 软件目录
/// application(可读)-----------安装文件目录(Asset/StreamingAssets/)
/// persistentDataPath(可读写)---sd卡目录   (Android是当前应用沙盒内部目录，没什么用)(IPhone是Document目录)
/// external SD card (可读写)----外存目录   (Android没有扩展存储器 IPhone的目录)
/// 1.安装文件导出
/// 2.更新区获取更新文件
/// 3.资源管理类(逻辑管理) 对
/// 4.我们只读配置文件（不存在，就先在可读写创建文件，判断是否更新，更新就下载，不更新就跳过）
/// </summary>
public class FileManager
{
    // 资源格式名
    public static string   _format = "assetBundle";
    // 资源配置格式名
    public static string   _assetBundleConfigFormat = "txt";
    // 整个文件列表
    public static string   _fileList = "fileList." + _assetBundleConfigFormat;
    /*--------------存到安装目录---------------*/
    /// <summary>
    /// 保存AssetBundle 
    /// </summary>
    /// <param name="asset">WWW文件对象</param>
    /// <param name="path">下载路径</param>
    /// <param name="name">FileList表里的文件名</param>
    public static bool SaveAssetBundle(WWW asset, string path, string name)
    {
        // Returns false only when the response has no bytes. File errors below are not caught and
        // propagate to the caller.
        if (asset.bytes == null)
        {
            return false;
        }
        return SaveAssetBundle(asset.bytes, path, name);
    }
    public static bool SaveAssetBundle(byte []array, string path, string name)
    {
        // Plain concatenation, so path must end with a separator.
        string filePath = path + name;    // 下载完整路径
        if (!Directory.Exists(path) && path != string.Empty)
        {
            Directory.CreateDirectory(path);
        }
        // FileMode.Create truncates an existing file, so a new download replaces the old one.
        FileStream fs = new FileStream(filePath, FileMode.Create);
        fs.Write(array, 0, array.Length);
        fs.Close();
        return true;
    }
        /// <summary>
    /// 移除资源文件
    /// </summary>
    public static bool RemoveAssetBundle(string path, string name)
    {
        // Returns false when the file does not exist.
        if (File.Exists(path + name))
        {
            File.Delete(path + name);
            return true;
        }
        else
        {
            return false;
        }
    }
}
