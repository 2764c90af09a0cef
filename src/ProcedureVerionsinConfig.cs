/*
 * Parses the program version record from a string or a file as four lines in order: version,
 * package name, MD5 and size. The size stays a string.
 */
using UnityEngine;
using System.IO;

public class ProcedureVerionsinConfig
{
    /// <summary>
    /// The setter parses into Versions, so reading the value back gives the padded form: 1.2.3
    /// becomes 1.002.003.
    /// </summary>
    public string _procedureVer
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
    public string _procedureName;
    public string _md5;
    public string _size;
    public Versions _versionsStrct = new Versions();
    public bool _isSucceed = false;

    public bool LoadProcedureVerConfigByString(string str)
    {        
        // Null or empty text sets _isSucceed to false, while the file overload leaves it unchanged
        // when the file is missing.
        if (str==null || str == string.Empty)
        {
            _isSucceed = false;
            return false;
        }

        StringReader sr = new StringReader(str);
        //版本號
        _procedureVer = sr.ReadLine();
        //包名
        _procedureName = sr.ReadLine();
        //md5
        _md5 = sr.ReadLine();
        //size
        _size = sr.ReadLine();

        _isSucceed = true;
        return true;
    }

    public bool LoadProcedureVerConfigByPath(string path)
    {
        if (!File.Exists(path))
        {
            return false;
        }

        StreamReader sr = null;
        sr = File.OpenText(path);
        if (sr == null)
        {
            _isSucceed = false;
            return false;
        }
        //版本號
        _procedureVer = sr.ReadLine();
        //包名
        _procedureName =sr.ReadLine();
        //md5
        _md5  =sr.ReadLine();
        //size
        _size = sr.ReadLine();

        sr.Close();

        _isSucceed = true;
        return true;
    }
}
