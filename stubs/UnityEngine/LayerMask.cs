// Stand-in for Unity's UnityEngine.LayerMask (engine not available here): a 32-bit layer mask, and the
// project's layer names. Unity keeps the names in the project's tag manager, which is not in the
// repository; the table below gives Unity's built-in layers their usual numbers and the names the
// game asks for (LayerMask.NameToLayer) the numbers its code also uses for them: GeneralItem tests
// a brick's faces as layers 22 (top), 23 (left, the side the runner meets) and 24 (bottom), and
// pets shown in panels go to layer 8. Layer 16 is the one GamePlayer's OnTriggerEnter treats as
// the start trigger (mask 65536), 29/30 the raccoon's triggers; the code never names those.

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
            names[13] = "CliffCollider";
            names[14] = "TrackBlockBorder";
            names[22] = "ObstacleTop";
            names[23] = "ObstacleLeft";
            names[24] = "ObstacleBottom";
            return names;
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
                if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }
    }
}
