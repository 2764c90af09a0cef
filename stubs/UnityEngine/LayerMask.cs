// Stand-in for Unity's UnityEngine.LayerMask (engine not available here): a 32-bit layer mask, and the
// project's layer names. Unity keeps the names in the project's tag manager, which is not in the
// repository; the table below gives Unity's built-in layers their usual numbers and the names the
// game asks for (LayerMask.NameToLayer) fixed numbers from 8 up. Layer 16 is the one GamePlayer's
// OnTriggerEnter treats as the start trigger (mask 65536); the code never names it.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        private static readonly string[] s_Names = BuildNames();

        private static string[] BuildNames()
        {
            string[] names = new string[32];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Player";
            names[9] = "Item";
            names[10] = "ObstacleBottom";
            names[11] = "ObstacleLeft";
            names[12] = "ObstacleTop";
            names[13] = "CliffCollider";
            names[14] = "TrackBlockBorder";
            return names;
        }

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= 32) return string.Empty;
            return s_Names[layer] ?? string.Empty;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
