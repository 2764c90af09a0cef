/*
 * Holds a zone's id, name, description and a '|'-separated contentProvince string that
 * GetContentProvince turns into integers.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Config
{
    public class ZoneConfig
    {
        public int id;
        public string name;
        public string description;
        public string contentProvince;

        public ZoneConfig() { }

        public List<int> GetContentProvince()
        {
            // A null or empty contentProvince returns null; otherwise the string is parsed again
            // on every call, with nothing cached.
            if (string.IsNullOrEmpty(contentProvince))
            {
                return null;
            }
            List<int> resultList = CoreUtility.ParseStringToIntList(contentProvince, new char[] { '|' });
            return resultList;
        }

        /**
       *重写
       */
        public override string ToString()
        {
            return string.Format("ZoneConfig<id:{0},name:{1},description:{2},contentProvince:{3}>", id, name, description, contentProvince);
        }
    }
}
