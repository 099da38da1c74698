// Stand-in for UnityEngine.Random (Unity engine): a plain working replacement over one System.Random,
// seedable with InitState. Host.Reset seeds it back to 0.
using StandIn;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random(0);

        static Random()
        {
            Host.Resetting += () => InitState(0);
        }

        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        public static float value => (float)s_Rng.NextDouble();

        // A float between a and b, both included.
        public static float Range(float a, float b)
        {
            double t = s_Rng.Next(0, 16777217) / 16777216.0;
            return (float)(a + (b - a) * t);
        }

        // An int from a (included) to b (excluded); a if they are equal. Reversed bounds work too.
        public static int Range(int a, int b)
        {
            if (a == b)
            {
                return a;
            }
            if (a < b)
            {
                return s_Rng.Next(a, b);
            }
            return b + 1 + s_Rng.Next(0, a - b);
        }
    }
}
