// Stand-in for the Unity engine (UnityEngine): random numbers from one generator seeded by `seed`.
namespace UnityEngine
{
    public static class Random
    {
        static int currentSeed = System.Environment.TickCount;
        static System.Random generator = new System.Random(currentSeed);

        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return generator.Next(0, 16777217) / 16777216f; }
        }

        // min..max, both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min..max, max excluded (min when they are equal).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return generator.Next(min, max);
            return generator.Next(max + 1, min + 1);
        }
    }
}
