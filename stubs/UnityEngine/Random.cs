// Stand-in for UnityEngine: Random on System.Random (int Range max-exclusive, float Range inclusive; InitState reseeds).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        public static float value => (float)s_Rng.NextDouble();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive)
                return minInclusive + s_Rng.Next(maxExclusive - minInclusive);
            // Unity: equal bounds give min; reversed bounds give a value in (max, min].
            return maxExclusive < minInclusive ? minInclusive - s_Rng.Next(minInclusive - maxExclusive) : minInclusive;
        }

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);
    }
}
