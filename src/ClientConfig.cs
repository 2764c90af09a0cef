/*
 * Reads the client configuration from a text asset in a Resources folder: the first line is the
 * data URL and the second is the config's own version.
 */
using UnityEngine;
using System.IO;

//客戶端設定檔格式：
//資料網址	:	指向xml的網址
//0.0.0		:	提供配置檔自己的版本


public class ClientConfig
{
    private bool mIsSucceed = false;

    public string _url = "-1";
    public Versions _versionsStrct = new Versions();

    public bool _isSucceed
    {
        get
        {
            return mIsSucceed;
        }
    }

    public bool LoadConfigByPath(string path)
    {
        //去掉扩展名
        int dotIndex = path.LastIndexOf(".");
        // Resources.Load takes a path without an extension, so config.txt becomes config.
        if (dotIndex != -1)
        {
            path = path.Remove(dotIndex);
        }

        //已TextAsset方式加载文件
        TextAsset config = Resources.Load(path) as TextAsset;
        if (config == null)
        {
            return false;
        }
        StringReader sr = new StringReader(config.text);
        //資料路徑
        _url = sr.ReadLine();
        //版本號
        _versionsStrct._versions = sr.ReadLine();

        // _url stays -1 and _isSucceed stays false until a load gets this far.
        mIsSucceed = true;
        return true;
    }
}
