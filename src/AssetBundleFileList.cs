/*
 * Holds the asset file names inside one bundle and reads or writes them as plain text, one name
 * per line. The bundle name comes from the list file's own name, extension included.
 */
using System.Collections.Generic;
using System.IO;

public class AssetBundleFileList
{
    public string assetBundleName;
    //只包含文件名
    private List<string> fileList = new List<string>();

    public void AddFile(string file)
    {
        fileList.Add(file);
    }

    public bool SaveAssetBundleFileList(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        FileInfo fi = new FileInfo(path);
        // AssetBundleFileListManager keys lists by this value, which is the file name with its
        // extension and without the folder.
        assetBundleName = fi.Name;
        if (!Directory.Exists(fi.DirectoryName))
        {
            Directory.CreateDirectory(fi.DirectoryName);
        }

        StreamWriter sw = fi.CreateText();

        foreach (string filename in fileList)
        {
            sw.WriteLine(filename);
        }

        sw.Close();
        return true;
    }

    public bool LoadByPath(string path)
    {
        FileInfo fi = new FileInfo(path);
        if (!fi.Exists)
        {
            return false;
        }

        // Lines are appended to the names already held, so loading twice keeps duplicates.
        assetBundleName = fi.Name;
        StreamReader sr = null;
        sr = fi.OpenText();

        string res = string.Empty;

        while ((res = sr.ReadLine()) != null)
        {
            fileList.Add(res);
        }
        sr.Close();
        return true;
    }

    /// <summary>
    /// Unlike LoadByPath, this leaves assetBundleName unset, so set it before passing the list to
    /// AssetBundleFileListManager.AddFileConfig, which keys by it.
    /// </summary>
    public bool LoadByString(string str)
    {
        StringReader sr = new StringReader(str);

        string res = string.Empty;

        while ((res = sr.ReadLine()) != null)
        {
            fileList.Add(res);
        }
        return true;
    }

    public bool Contains(string file)
    {
        return fileList.Contains(file);
    }

    public string[] GetAssetNames()
    {
        return fileList.ToArray();
    }
}
