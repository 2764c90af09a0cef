// Stand-in for Unity's UnityEngine.Random (engine not available here): draws from one seeded System.Random so runs repeat.
namespace UnityEngine
{
    public sealed class Random
    {
        private static System.Random generator = new System.Random(12345);

        // Max exclusive (or min when max <= min), as Unity's int Range.
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return generator.Next(min, max);
        }

        // Max inclusive, as Unity's float Range.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // [0, 1], both inclusive.
        public static float value
        {
            get { return (float)(generator.Next(0, 0x1000001) / (double)0x1000000); }
        }
    }
}
