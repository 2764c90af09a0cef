/*
 * Describes one asset bundle by base name, version and suffix, and converts between those parts
 * and the combined form base_version.suffix. The version is kept in a Versions struct and exposed
 * as a dotted string.
 */
using System.Collections.Generic;

//资源包配置
public class AssetBundleConfigFile
{
    public AssetBundleConfigFile()
    { }
    //资源包名称（不包括版本号和后缀）
    public string _assetBundName=string.Empty;
    //资源包的版本号
    public Versions _versionsStrct=new Versions();
    //资源包的后缀
    public string _format = string.Empty;

    //资源包的全名
    public string _assetBundAllName
    {
        get 
        {
            // Rebuilds the name from its parts, with the version padded: base a, version 1.2.3 and
            // suffix x give a_1.002.003.x.
            return _assetBundName + "_" + _versions + "." + _format;
        }
        set
        {
            //用最后的“——"来寻找分割点
            int splitIndex = value.LastIndexOf("_");
            if (splitIndex != -1)
            {
                this._assetBundName = value.Remove(splitIndex);
                // The text after the last underscore goes through the Versions setter, which takes
                // only the first three dot-separated numbers and ignores input with fewer than
                // three parts.
                this._versions = value.Remove(0, splitIndex + 1);
                //去后缀
                splitIndex = this._versions.LastIndexOf(".");
                if (splitIndex != -1)
                {
                    this._format = this._versions.Remove(0, splitIndex + 1);
                    this._versions = this._versions.Remove(splitIndex);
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
