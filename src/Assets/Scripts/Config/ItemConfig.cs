/*
 * Item settings on top of ConfigBase, with three properties that turn '|'-separated ID strings
 * into integer lists. effectID, usePlace and mutexPropID are parsed the same way: split on '|',
 * empty pieces dropped, each piece read with int.Parse. Nothing is cached, so every property read
 * builds a fresh list that the caller may change freely.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Config
{
    public class ItemConfig : ConfigBase
    {
        public int type;
        public int level;
        public int value;
        public int condition;
        public string effectID = string.Empty; //多个ID以|分隔
        public string usePlace = string.Empty;
        public int maxnum;
        public string iconName = string.Empty;
        public string modelName = string.Empty;
        public string script = string.Empty; //脚本

        public bool autoUse;    //自动使用
        public float score;     //得分
        public int item_type;   //商店显示模式
        public string mutexPropID = string.Empty;    //互斥性道具的ID

        /// <summary>
        /// Returns null, not an empty list, when mutexPropID has no entries: "" or "||" give null,
        /// while "12||7" gives [12, 7]. A piece that is not an integer makes int.Parse throw.
        /// </summary>
        public List<int> GetMutexPropIDList
        {
            get
            {
                char[] strSplit = new char[1] { '|' };
                string[] stringArray = mutexPropID.Split(strSplit, System.StringSplitOptions.RemoveEmptyEntries);
                if (stringArray.Length == 0)
                {
                    return null;
                }

                List<int> ids = new List<int>();
                foreach (string idStr in stringArray)
                {
                    int id = int.Parse(idStr);
                    ids.Add(id);
                }

                return ids;
            }
        }

        /// <summary>
        /// Same parsing as GetMutexPropIDList, applied to effectID, so callers must handle the null
        /// returned for an empty string.
        /// </summary>
        public List<int> GetEffectIDList
        {
            get
            {
                char[] strSplit = new char[1] { '|' };
                string[] stringArray = effectID.Split(strSplit, System.StringSplitOptions.RemoveEmptyEntries);
                if (stringArray.Length == 0)
                {
                    return null;
                }

                List<int> ids = new List<int>();
                foreach (string idStr in stringArray)
                {
                    int id = int.Parse(idStr);
                    ids.Add(id);
                }

                return ids;
            }
        }

        /// <summary>
        /// Same parsing applied to usePlace; "1|3" yields [1, 3].
        /// </summary>
        public List<int> GetUsePlaceList
        {
            get
            {
                char[] strSplit = new char[1] { '|' };
                string[] stringArray = usePlace.Split(strSplit, System.StringSplitOptions.RemoveEmptyEntries);
                if (stringArray.Length == 0)
                {
                    return null;
                }

                List<int> ids = new List<int>();
                foreach (string idStr in stringArray)
                {
                    int id = int.Parse(idStr);
                    ids.Add(id);
                }

                return ids;
            }
        }
    }
}
