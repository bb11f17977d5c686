// Stand-in for UnityEngine's Random: a seeded System.Random with Unity's Range rules (int max exclusive).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)rng.NextDouble();
        }

        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? min + rng.Next(max - min) : min - rng.Next(min - max);
        }
    }
}
