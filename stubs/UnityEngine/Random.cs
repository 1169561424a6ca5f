// Stand-in for UnityEngine.Random (engine; written from the game's calls).
namespace UnityEngine
{
    /// <summary>
    /// One seeded generator, reseeded with a fixed seed whenever the player resets, so runs repeat.
    /// Range(int, int) never returns max; Range(float, float) can.
    /// </summary>
    public static class Random
    {
        private const int DefaultSeed = 12345;
        private static System.Random generator = new System.Random(DefaultSeed);

        static Random()
        {
            EnginePlayer.Resetting += () => InitState(DefaultSeed);
        }

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)generator.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 p;
                do
                {
                    p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (p.sqrMagnitude > 1f);
                return p;
            }
        }
    }
}
