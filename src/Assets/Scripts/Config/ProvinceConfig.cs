/*
 * Holds a province's id, name, description and a '|'-separated contentLevel string that
 * GetProvinceLevel turns into integers.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Config
{
    public class ProvinceConfig
    {
        public int id;
        public string name;
        public string description;
        public string contentLevel;

        public ProvinceConfig() { }

        public List<int> GetProvinceLevel()
        {
            // Returns null for a null or empty contentLevel; otherwise the whole string is parsed
            // again on every call, with no caching.
            if (string.IsNullOrEmpty(contentLevel))
            {
                return null;
            }
            List<int> resultList = CoreUtility.ParseStringToIntList(contentLevel, new char[] { '|' });
            return resultList;
        }

        /**
       *重写
       */
        public override string ToString()
        {
            return string.Format("ProvinceConfig<id:{0},name:{1},description:{2},contentLevel:{3}>",id,name,description,contentLevel);
        }
    }
}
