/*
 * Energy settings on top of ConfigBase; a new instance starts with maxEnergy 5 and needTime 10.
 */
using UnityEngine;

namespace Assets.Scripts.Config
{
    public class EnergyConfig : ConfigBase
    {
        public int maxEnergy = 5;
        public int needTime = 10;
        public int vipLevel;    //解锁此级别vip时，会增加精力值
    }
}
