// Stand-in for Unity's UnityEngine.Random. Seeded with a fixed value so runs repeat (Engine.Reset seeds it again).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random sRandom = new System.Random(0);

        // each launch of the program starts from the seed
        internal static void Reset() { sRandom = new System.Random(0); }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return sRandom.Next(minInclusive, maxExclusive);
            return maxExclusive + 1 + sRandom.Next(minInclusive - maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = sRandom.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }
}
