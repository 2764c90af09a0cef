/*
 * Holds a three-part version number and a version list file that maps each bundle's base name to
 * its full name, size and CRC. Versions parses and formats dotted versions and orders them part by
 * part. VersionsInfoIO loads a list from a file or string, saves it in the same three-line record
 * layout, and looks entries up by base name or full name.
 */
using System.Collections.Generic;
using System.IO;


/// <summary>
/// A value type, so assigning it copies all three parts; the classes that hold one expose it
/// through their own string property.
/// </summary>
public struct Versions
{
    public int _bigVer;
    public int _proVer;
    public int _assetVer;

    public string _versions
    {
        get
        {
            // The last two parts are zero-padded to three digits, so 1, 2, 3 gives 1.002.003, and
            // the -1 start values give -1.-001.-001.
            return _bigVer + "." + _proVer.ToString("D3") + "." + _assetVer.ToString("D3");
        }
        set
        {
            string[] strData = value.Split('.');
            // Fewer than three parts leave the version unchanged, extra parts are ignored, and a
            // non-numeric part makes int.Parse throw.
            if (strData.Length >= 3)
            {
                _bigVer = int.Parse(strData[0]);
                _proVer = int.Parse(strData[1]);
                _assetVer = int.Parse(strData[2]);
            }
        }
    }
    //确定该版本是否比另外一个版本新
    public bool GreaterThan(Versions ver2)
    {
        // Compares part by part and stops at the first difference: 1.2.3 against 1.3.0 returns
        // false at the second part, and equal versions return false.
        if (_bigVer != ver2._bigVer)
        {
            return _bigVer > ver2._bigVer;
        }
        if (_proVer != ver2._proVer)
        {
            return _proVer > ver2._proVer;
        }
        return _assetVer > ver2._assetVer;
    }
}

//
//	for example: VersionsTest.txt
//	content:
//	0.0.1
//	asset01_0.0.1.unity3d
//	10
//	35354345
//	asset02_0.0.1.unity3d
//	12
//	12344556
//	asset03_0.0.1.unity3d
//	11
//	876453423
//	asset04_0.0.1.unity3d
//	32
//	98764534
//	........
//	總結，版本文件的格式為
//			：版本訊息
//			：文件1
//			：文件大小
//			：文件CRC
//			：文件2
//			：文件大小
//			：文件CRC
//			：文件3
//			：文件大小
//			：文件CRC
//			：........
//			....
//


public class VersionsInfoIO
{
    /// <summary>
    /// Clear sets every part to -1, so a list that has not been loaded reports -1.-001.-001.
    /// </summary>
    public VersionsInfoIO()
    {
        Clear();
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
    public Dictionary<string, AssetBundleInfo> _assetBundleOp = new Dictionary<string, AssetBundleInfo>();
    public Versions _versionsStrct = new Versions();

    /// <summary>
    /// Computed on each read by summing every entry's size.
    /// </summary>
    public long _size
    {
        get
        {
            long size = 0;
            foreach (KeyValuePair<string, AssetBundleInfo> assetBData in _assetBundleOp)
            {
                size += assetBData.Value._size;
            }
            return size;
        }
    }

    public bool LoadVersionsInfoByPath(string path)
    {
        // Clear runs first, so a missing file leaves an empty list rather than the previous one.
        Clear();
        if (!File.Exists(path))
        {
            return false;
        }

        StreamReader sr = null;
        sr = File.OpenText(path);
        if (sr == null)
        {
            return false;
        }
        //读取版本內容
        _versions = sr.ReadLine();
        string line;
        // Each record is three lines: full name, size and CRC. A short final record makes
        // long.Parse or uint.Parse throw, and a repeated base name makes Add throw.
        while ((line = sr.ReadLine()) != null)
        {
            //讀取檔名
            AssetBundleInfo assetbund = new AssetBundleInfo();
            assetbund._assetBundAllName = line;
            //讀取檔案大小
            assetbund._size = long.Parse(sr.ReadLine());
            //讀取CRC
            assetbund._crc = uint.Parse(sr.ReadLine());
            // Entries are keyed by base name, so a bundle's version and suffix can be found from
            // its name alone.
            _assetBundleOp.Add(assetbund._assetBundName, assetbund);
        }
        sr.Close();
        return true;
    }

    //读取版本信息，当版本中包含file：：opk操作符时使用，读取时，跳过该操作符
    public bool LoadVersionsInfoByPath_SkipOP(string path)
    {
        Clear();
        if (!File.Exists(path))
        {
            return false;
        }

        StreamReader sr = null;
        sr = File.OpenText(path);
        if (sr == null)
        {
            return false;
        }
        //读取版本內容
        _versions = sr.ReadLine();
        string line;
        // Reads the four-line records written by ServerNewestAssetBundle and discards the
        // operation-code line.
        while ((line = sr.ReadLine()) != null)
        {
            //讀取檔名
            AssetBundleInfo assetbund = new AssetBundleInfo();
            assetbund._assetBundAllName = line;
            //跳过操作符
            sr.ReadLine();
            //讀取檔案大小
            assetbund._size = long.Parse(sr.ReadLine());
            //讀取CRC
            assetbund._crc = uint.Parse(sr.ReadLine());
            _assetBundleOp.Add(assetbund._assetBundName, assetbund);
        }
        sr.Close();
        return true;
    }

    public bool LoadVersionsInfoByString(string str)
    {
        // The list is cleared before the null check, so bad input also empties it.
        Clear();
        if (str == null || str == string.Empty)
        {
            return false;
        }
        StringReader sr = new StringReader(str);
        //读取版本內容
        _versions = sr.ReadLine();
        string line = null;
        while ((line = sr.ReadLine()) != null)
        {
            //讀取檔名
            AssetBundleInfo assetbund = new AssetBundleInfo();
            assetbund._assetBundAllName = line;
            //讀取檔案大小
            assetbund._size = long.Parse(sr.ReadLine());
            //讀取CRC
            assetbund._crc = uint.Parse(sr.ReadLine());
            _assetBundleOp.Add(assetbund._assetBundName, assetbund);
        }
        return true;
    }

    //存储VersionsInfo
    public bool SaveVersionsInfoByAattribute(string path, string name)
    {
        if (_versions == null)
        {
            return false;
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
            // Missing folders are created. Records are written with the padded full name, which
            // reads back to the same parts.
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
        foreach (KeyValuePair<string, AssetBundleInfo> assetBData in _assetBundleOp)
        {
            //寫檔名
            sw.WriteLine(assetBData.Value._assetBundAllName);
            //寫檔大小
            sw.WriteLine(assetBData.Value._size);
            //寫CRC
            sw.WriteLine(assetBData.Value._crc);
        }
        sw.Close();

        return true;
    }

    //检查该资源文件是否存在，通过全名（名字+版本号）
    public bool IsAssetExistByAllName(string name)
    {
        if (name != null)
        {
            foreach (KeyValuePair<string, AssetBundleInfo> assetBData in _assetBundleOp)
            {
                // Compares against the rebuilt full name, so the version must be given padded:
                // asset01_0.000.001.unity3d matches, asset01_0.0.1.unity3d does not.
                if (assetBData.Value._assetBundAllName == name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //通过资源名字判断资源是否存在，版本号未知
    public bool IsAssetExistByName(string name)
    {
        return _assetBundleOp.ContainsKey(name);
    }

    //通过资源名字获取资源的信息
    public AssetBundleInfo GetAllNameByName(string name)
    {
        // An unknown name returns null instead of throwing.
        if (_assetBundleOp.ContainsKey(name))
        {
            return _assetBundleOp[name];
        }
        return null;
    }

    private void Clear()
    {
        _assetBundleOp.Clear();
        _versionsStrct._bigVer = -1;
        _versionsStrct._proVer = -1;
        _versionsStrct._assetVer = -1;
    }

    //从管理容器中声称一个AssetBundleInfo对象，并删除
    public void RemoveAssetBundleInfo(string assetName)
    {
        // An unknown name is ignored.
        if (_assetBundleOp.ContainsKey(assetName))
        {
            _assetBundleOp.Remove(assetName);
        }
    }
}
