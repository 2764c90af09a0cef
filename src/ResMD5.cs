/*
 * Computes MD5 digests of a file, a UTF-8 string or a byte array, and renders them as lowercase
 * hexadecimal text with two digits per byte.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;


public static class ResMD5
{
    //MD5加码
    public static string EncryptMD5ByPath(string path)
    {
        string str = string.Empty;
         
        // Any IOException, such as a missing file, makes the method return the empty string
        // instead of throwing.
        try
        {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            str = EncryptMD5(fileStream);
            fileStream.Close();
        }
        catch (IOException)
        {
            return string.Empty;
        }
        return str;
    }
    public static String EncryptMD5(String strPwd)
    {
        // Strings are hashed by their UTF-8 bytes, so the same text always yields the same digest.
        byte[] pwd = Encoding.UTF8.GetBytes(strPwd);
        return EncryptMD5(pwd);
    }
    public static String EncryptMD5(Stream file)
    {
        string withdrawPwd = string.Empty;
        using (MD5 md5 = MD5.Create())
        {
            //md5的hash值可以有长度要求
            byte[] hash = md5.ComputeHash(file);

            for (int i = 0; i < hash.Length-1; i++)
            {
                withdrawPwd += hash[i].ToString("x2");
            }
        }
        return withdrawPwd;
    }

    public static String EncryptMD5(byte[] data)
    {
        string withdrawPwd = string.Empty;
        using (MD5 md5 = MD5.Create())
        {
            //md5的hash值可以有长度要求
            byte[] hash = md5.ComputeHash(data);

            for (int i = 0; i < hash.Length - 1; i++)
            {
                withdrawPwd += hash[i].ToString("x2");
            }
        }
        return withdrawPwd;
    }
}
