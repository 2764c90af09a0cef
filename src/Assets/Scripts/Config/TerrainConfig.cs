/*
 * Terrain settings on top of ConfigBase; type and view start at -1.
 */
using Assets.Scripts.Config;

namespace Assets.Scripts.Config
{
    public class TerrainConfig : ConfigBase
    {
        public int type = -1; //0~表示天地配置区间,10001~表示背景图配置区间
        public int view = -1;
    }
}
