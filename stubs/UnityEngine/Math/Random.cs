// Stand-in for Unity's UnityEngine.Random (engine not available here): a seedable static generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_seed = Environment.TickCount;
        private static System.Random s_rng = new System.Random(s_seed);

        public static void InitState(int seed) { s_seed = seed; s_rng = new System.Random(seed); }

        // Setting the seed restarts the sequence, like InitState.
        public static int seed { get => s_seed; set => InitState(value); }

        // Min inclusive, max exclusive; max <= min gives min.
        public static int Range(int min, int max) => max <= min ? min : s_rng.Next(min, max);

        // Both ends inclusive.
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => s_rng.Next(0, 16777217) / 16777216f;

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(s_rng.NextDouble());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double zc = s_rng.NextDouble() * 2 - 1, a = s_rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(1 - zc * zc);
                return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)zc);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Cbrt(s_rng.NextDouble());
    }
}
