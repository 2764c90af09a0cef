/*
 * Holds unrelated static helpers: a blocking HTTP GET, parsing of |-separated integers, random
 * nickname generation, building a JSON-style log line from a dictionary, and reading a saved user
 * ID from PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using UnityEngine;

class Util
{
    /// <summary>
    /// Http_Get请求(返回值是xml格式)
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static string HttpMessage_Get(string url)
    {
        // The request blocks the calling thread until the whole body is read. Any failure is
        // logged, and an empty string is returned.
        try
        {
            HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(url);
            webReq.Method = "GET";
            HttpWebResponse webRes = (HttpWebResponse)webReq.GetResponse();
            StreamReader sr = new StreamReader(webRes.GetResponseStream());
            string response = sr.ReadToEnd();
            webRes.Close();
            return response;
        }
        catch (System.Exception e)
        {
            Log.Exception(e);
            return string.Empty;
        }
    }
    /// <summary>
    /// 根据分隔符“|”分割字符串为整型数组
    /// </summary>
    /// <param name="context">被分割的字符串</param>
    /// <returns></returns>
    public static List<int> Split(string context)
    {
        // Empty pieces are dropped, so "1||2|" gives 1 and 2. A string with no numbers returns
        // null, and a piece that is not an integer makes int.Parse throw.
        string[] strArray = context.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
        if (strArray.Length == 0)
        {
            return null;
        }
        List<int> list = new List<int>();
        foreach (string str in strArray)
        {
            int n = int.Parse(str);
            list.Add(n);
        }
        return list;
    }

    public static string RandomNickName()
    {
        string letters = "0123456789abcdefghijklmnopqrstuvwxyz";
        string result = "玩家";

        // Six characters, each picked from the 36 digits and lowercase letters, follow the fixed
        // prefix.
        for (int i = 0; i < 6; i++)
        {
            int dex = UnityEngine.Random.Range(0, letters.Length);
            result += letters[dex];
        }

        return result;
    }
#region Logger Format
    public static string LOGFORMAT(string strKey, object strValue, bool isEnd = false)
    {
        if(isEnd)
        return "\"" + strKey + "\":\"" + strValue.ToString() + "\"";
        else
        return "\"" + strKey + "\":\"" + strValue.ToString() + "\"" + ",";
    }

    /// <summary>
    /// Every pair except the last gets a trailing comma, so keys a and b with values 1 and 2 give
    /// {"a":"1","b":"2"}. An empty dictionary gives {}.
    /// </summary>
    public static string CreateLog(Dictionary<string, object> dict)
    {
        string log = "{";
        int count = dict.Count; 
        int index = 0;
        foreach (KeyValuePair<string, object> valuepair in dict)
        {
            log += LOGFORMAT(valuepair.Key, valuepair.Value.ToString(), index == count - 1);
            ++index;
        }
        return log + "}";
    }

#endregion

    public static string CreateUserID()
    {
        // Returns the value saved under ComputerUserID, or an empty string when none is saved.
        string userID = PlayerPrefs.GetString("ComputerUserID", string.Empty);
        if (userID != string.Empty)
        {
            return userID;
        }
        
        return userID;
    }


}
