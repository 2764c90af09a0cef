/*
 * Terrain block settings on top of ConfigBase; every integer field starts at -1 until set.
 */
using Assets.Scripts.Config;
using UnityEngine;

namespace Assets.Scripts.Config
{
    public class TerrianBlockConfig : ConfigBase
    {
        public int length = -1;
        public int difficulty = -1;
        public int speed = -1;
        public int type = -1; //地形类型
        public int view = -1;
    }
}
