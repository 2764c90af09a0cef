/*
 * Describes one bundle file, including its size and CRC, and converts its full name
 * base_version.suffix into separate fields and back.
 */
using System.Collections.Generic;

//资源包信息，标示一个资源文件
public class AssetBundleInfo
{
    public AssetBundleInfo() {}
    public uint _crc = 0;
    public long _size = 0;
    //资源包名称（不包括版本号和后缀）
    public string _assetBundName=string.Empty;
    //资源包的后缀
    public string _format = string.Empty;
    //资源包的版本号
    public Versions _versionsStrct =new Versions();

    //资源包的全名
    public string _assetBundAllName
    {
        get 
        {
            return _assetBundName + "_" + _versions + "." + _format;
        }
        set
        {
            //用最后的“——"来寻找分割点
            int splitIndex=value.LastIndexOf("_");
            if (splitIndex != -1)
            {
                this._assetBundName = value.Remove(splitIndex);
                // Example: asset01_0.0.1.unity3d splits at the last underscore into asset01 and
                // 0.0.1.unity3d, then at the last dot into suffix unity3d and version 0.0.1; the
                // getter then returns asset01_0.000.001.unity3d. A name with no underscore changes
                // nothing.
                string name = value.Remove(0, splitIndex + 1);
                //去后缀
                splitIndex = name.LastIndexOf(".");
                if (splitIndex != -1)
                {
                    this._format = name.Remove(0, splitIndex + 1);
                    this._versions = name.Remove(splitIndex);
                }
            }           
        }
    }

    //资源包的版本号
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
}
