/*
 * Holds the server's newest-asset list: a version line followed by four-line records of full
 * bundle name, operation code, size and CRC. LoadByString parses that text into a dictionary keyed
 * by base bundle name, and GetAssetBundlesSzie totals the sizes. SaveVersionsInfoByAattribute
 * writes the records back in the same four-line order, so the file can be read again.
 */
using System.Collections.Generic;
using System.IO;

public class ServerNewestAssetBundle
{
    public Versions _versionsStrct=new Versions();
    public Dictionary<string, AssetBundleOperateInfo> _assetBundleOp = new Dictionary<string, AssetBundleOperateInfo>();
    private bool isReadSucceed = false;

    /// <summary>
    /// All three version parts start at -1, so any non-negative version read later compares as
    /// newer through Versions.GreaterThan.
    /// </summary>
    public ServerNewestAssetBundle()
    {
        _versionsStrct._bigVer = -1;
        _versionsStrct._proVer = -1;
        _versionsStrct._assetVer = -1;
    }

    public string _versions
    {
        get
        {
            return _versionsStrct._versions;
        }
        set
        {
            _versionsStrct._versions = value;
        }
    }

    public bool _isReadSucceed
    {
        get
        {
            return isReadSucceed;
        }
    }

    public bool LoadByString(string str)
    {
        if (str == null || str == string.Empty)
        {
            return false;
        }
        // A list read again (a second check) replaces the one read before.
        _assetBundleOp.Clear();
        StringReader sr = new StringReader(str);
        //读取版本內容
        _versions = sr.ReadLine();
        string line = null;
        while ((line = sr.ReadLine()) != null)
        {
            AssetBundleOperateInfo assetOpInfo = new AssetBundleOperateInfo();

            AssetBundleInfo assetbund = new AssetBundleInfo();
            assetOpInfo._bundleInfo = assetbund;


            //讀取檔名
            assetbund._assetBundAllName = line;

            //读取操作符
            int op = 0;
            // A bad operation code is only logged: _operate keeps the enum's default value and
            // parsing goes on with the size line.
            string opStr = sr.ReadLine();
            if (int.TryParse(opStr, out op))
            {
                assetOpInfo._operate = (AssetBundleOperate)op;
            }
            else
            {
                UnityEngine.Debug.LogError("newAsset错误:" + opStr);
            }


            //讀取檔案大小
            long size = 0;
            opStr = sr.ReadLine();
            // A bad size is logged and left at 0, so it adds nothing in GetAssetBundlesSzie.
            if (long.TryParse(opStr, out size))
            {
                assetbund._size = size;
            }
            else
            {
                UnityEngine.Debug.LogError("newAsset错误:" + opStr);
            }
            
            //讀取CRC
            assetbund._crc = uint.Parse(sr.ReadLine());

            // Records are keyed by base name without version, so two records for the same bundle
            // make Add throw ArgumentException. A missing or non-numeric CRC line makes uint.Parse
            // throw before this point.
            _assetBundleOp.Add(assetbund._assetBundName, assetOpInfo);
        }
        sr.Close();
        // This is set only after every record has parsed; an exception above leaves it at its
        // previous value.
        isReadSucceed = true;
        return true;
    }

    //获取所有资源文件的大小
    public long GetAssetBundlesSzie()
    {
        long size = 0;
        foreach (KeyValuePair<string, AssetBundleOperateInfo> assetBData in _assetBundleOp)
        {
            // Example: sizes 10, 12 and 11 total 33.
            size = size + assetBData.Value._bundleInfo._size;
        }
        return size;
    }

    //存储ServerNewestAssetBundle
    public void SaveVersionsInfoByAattribute(string path, string name)
    {
        if (_versions == null)
        {
            return;
        }

        //檔名路徑
        string filename = path + name;
        //如果檔名存在就刪除
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }

        //檢查目錄是否存在
        if (path != string.Empty)
        {
            // Creates any missing folders; with an empty path, the file goes to the process
            // working directory.
            Directory.CreateDirectory(path);
        }

        //寫檔器
        StreamWriter sw;
        //檔案資訊
        FileInfo fi = new FileInfo(filename);

        //寫檔案
        sw = fi.CreateText();
        //寫版本號
        sw.WriteLine(_versions);
        //寫入所有檔名及其大小
        foreach (KeyValuePair<string, AssetBundleOperateInfo> assetBData in _assetBundleOp)
        {
            //寫檔名
            sw.WriteLine(assetBData.Value._bundleInfo._assetBundAllName);
            //写操作符
            sw.WriteLine((int)assetBData.Value._operate);
            //寫檔大小
            sw.WriteLine(assetBData.Value._bundleInfo._size.ToString());
            //寫CRC
            sw.WriteLine(assetBData.Value._bundleInfo._crc);
        }
        // Records are written in the dictionary's enumeration order, which is not guaranteed to
        // match the order they were read.
        sw.Close();
    }
}
