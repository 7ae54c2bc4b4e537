// Stand-in for the Unity engine's UnityEngine.Random: one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int seed { set { generator = new System.Random(value); } }
        public static void InitState(int s) { generator = new System.Random(s); }

        /// <summary>Inclusive of both ends, as in the engine.</summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
        /// <summary>Max is exclusive; max at or below min gives min.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static float value => (float)generator.NextDouble();
        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, Mathf.PI * 2f); float r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
        public static Vector3 onUnitSphere
        {
            get { float z = Range(-1f, 1f); float a = Range(0f, Mathf.PI * 2f); float r = Mathf.Sqrt(1f - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
