/*
 * Central static file names and folders for the update system. The writable bundle folder is built
 * from the platform's persistent data path.
 */
using UnityEngine;
public class FilePath
{
    public static string _localConfig = "config.txt";//本地客户端配置文件
    public static string _localAssetVersions = "versions.txt"; //资源文件版本控制文件
    public static string _localAssetBundlePath = "AssetsBundle/";//本地资源包的存储位置
    public static string _allNewestAsset = "allNewestAsset.txt";//服务器上包含所有最新资源的配置文档
    public static string _procedureVersions = "procedureVersions.txt";//记录程序的版本号
    public static string _updataLog = "UpdataLog.txt";//自动更新的时候的日志记录
    public static string _serverList = "ServerList.txt";//服务器列表

    //****************移动平台源文件读写位置*************

    public static string _local_Save_Path = Application.persistentDataPath + "/" + _localAssetBundlePath;//可读写的区域
    /// <summary>
    /// These paths are built once when the class is initialized, so changing _localAssetBundlePath
    /// later does not update them.
    /// </summary>
    public static string _local_Load_Path = _local_Save_Path;
    public static string _local_WWW_Load_Path = "file://" + _local_Load_Path;//www读文件需要的格式

    public static string _streamingAssetsPath = string.Empty;//源包资源文件存储位置
    public static string _www_StreamingAssetsPath = Application.streamingAssetsPath + "/"; 

    public static string _procedureExtension = "apk";//安卓平台下,程序的拓展名
}
