// Stand-in for Unity's Random (UnityEngine): Range with an exclusive maximum for ints and an
// inclusive one for floats; InitState seeds it.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random sRandom = new System.Random();

        /// <summary>Seeds the generator, so that a run can be repeated (the player's --seed).</summary>
        public static void InitState(int seed)
        {
            sRandom = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : sRandom.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)sRandom.NextDouble() * (max - min);
        }
    }
}

