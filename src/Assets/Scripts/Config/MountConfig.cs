/*
 * Plain data class holding an id, a name and a description.
 */
using Assets.Scripts.Config;
using UnityEngine;

namespace Assets.Scripts.Config
{
    public class MountConfig
    {
        public int id;
        public string name;
        public string description;
    }
}
