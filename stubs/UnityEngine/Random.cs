// Stand-in for UnityEngine.Random (Unity 5): one shared System.Random behind Unity's ranges.

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static float value
        {
            get { return rng.Next(16777217) / 16777216f; }
        }

        /// <summary>
        /// The same seed gives System.Random's sequence, not Unity's.
        /// </summary>
        public static void InitState(int seed)
        {
            rng = new System.Random(seed);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)rng.NextInt64(min, max);
            }
            if (min > max)
            {
                return (int)(min - rng.NextInt64((long)min - max));
            }
            return min;
        }
    }
}
