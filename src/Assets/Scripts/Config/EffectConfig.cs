/*
 * Data class adding one integer effectType field to what ConfigBase provides.
 */
using UnityEngine;

namespace Assets.Scripts.Config
{
    public class EffectConfig : ConfigBase
    {
        public int effectType;
    }
}
