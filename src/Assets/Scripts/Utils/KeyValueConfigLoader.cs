/*
 * Reads key=value lines into a dictionary, either from a file under Application.dataPath or from
 * lines already in memory.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// keyvalue格式的txt文件加载(key=value)
    /// </summary>
    class KeyValueConfigLoader
    {
        private KeyValueConfigLoader() { }
        public static Dictionary<string,string> GetConfig(string resPath,Encoding encoding = null)
        {
            // resPath is appended to Application.dataPath as it is, so it needs its own leading
            // separator. A missing file throws from File.ReadAllLines.
            string[] contents = File.ReadAllLines(Application.dataPath +resPath, encoding ?? Encoding.UTF8);
            return GetConfigFromString(contents , encoding);
        }

        public static Dictionary<string, string> GetConfigFromString(string[] lines, Encoding encoding = null)
        {
            Dictionary<string, string> retMap = new Dictionary<string, string>();
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            foreach (string line in lines)
            {
                // Only the text between the first and second equals sign becomes the value, so
                // a=b=c stores b. Spaces around the equals sign stay in the key and the value.
                string[] keyValue = line.Trim().Split('=');
                if (keyValue.Length < 2)
                    continue;
                if (keyValue[0] == null)
                    continue;
                // A key seen again overwrites the earlier value.
                retMap[keyValue[0]] = keyValue[1];
            }
            return retMap;
        }
    }
}
