/*
 * Keeps one file list per bundle, keyed by the list's assetBundleName, and finds which bundle
 * holds a given asset file by scanning the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

//资源文件列表配置表
public class AssetBundleFileListManager
{
    //一包一表，保存资源包里所包含的文件列表
    private Dictionary<string, AssetBundleFileList> fileList = new Dictionary<string, AssetBundleFileList>();

    public void Clear()
    {
        fileList.Clear();
    }

    //從檔案載入
    public bool LoadFileConfig(string path)
    {
        AssetBundleFileList assetList = new AssetBundleFileList();

        if (!assetList.LoadByPath(path))
        {
            return false;
        }
        // When a list with the same name is already held, the new one is dropped and the first one
        // stays; the call still returns true.
        if (!fileList.ContainsKey(assetList.assetBundleName))
        {
            fileList.Add(assetList.assetBundleName, assetList);
        }
        return true;
    }

    public void AddFileConfig(AssetBundleFileList assetList)
    {
        if (!fileList.ContainsKey(assetList.assetBundleName))
        {
            fileList.Add(assetList.assetBundleName, assetList);
        }
    }

    public void RemoveFileConfig(string name,bool disk)
    {
        fileList.Remove(name);
        if (disk)
        {
            // The name is appended to the local save folder, so it must be the list's file name;
            // File.Delete does nothing if that file is absent.
            File.Delete(FilePath._local_Save_Path + name);
        }
    }

    public string GetAssetBundleByFileConfig(string name)
    {
        // Linear search that returns the first bundle whose list holds the name, or an empty
        // string when none does.
        foreach (KeyValuePair<string, AssetBundleFileList> assetFileInfo in fileList)
        {
            if (assetFileInfo.Value.Contains(name))
            {
                return assetFileInfo.Key;
            }
        }
        return string.Empty;
    }


    public bool Contains(string name)
    {
        return fileList.ContainsKey(name);
    }


}
