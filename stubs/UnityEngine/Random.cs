// Stand-in for Unity 4's UnityEngine.Random, backed by one System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        // A float in [0, 1], both ends included.
        public static float value
        {
            get { return (float)(source.Next(int.MaxValue) / (double)(int.MaxValue - 1)); }
        }

        // An int in [min, max): max is excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? source.Next(min, max) : min;
        }

        // A float in [min, max], both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
