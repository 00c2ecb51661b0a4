// Stand-in for UnityEngine's Random (Unity is not available here): own code with Unity's documented results.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // A seed gives System.Random's sequence, not the numbers Unity gives for that seed.
            generator = new System.Random(seed);
        }

        public static float value => generator.Next(0, 16777217) / 16777216f;

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive)
            {
                return generator.Next(minInclusive, maxExclusive);
            }
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            return minInclusive - generator.Next(0, minInclusive - maxExclusive);
        }
    }
}
