// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Random, seedable, System.Random underneath.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// This stub starts from seed 0, so each run gives the same sequence; Unity seeds itself
        /// differently on every start.
        /// </summary>
        static System.Random s_Rng = new System.Random(0);
        static int s_nSeed;

        public static int seed { get { return s_nSeed; } set { InitState(value); } }
        public static void InitState(int seed) { s_nSeed = seed; s_Rng = new System.Random(seed); }

        /// <summary>
        /// NextDouble never returns 1, so value and the float Range never reach their maximum;
        /// Unity's value includes both 0 and 1.
        /// </summary>
        public static float value { get { return (float)s_Rng.NextDouble(); } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do v = insideUnitSphere; while (v.sqrMagnitude < 1e-6f);
                return v.normalized;
            }
        }
    }
}
