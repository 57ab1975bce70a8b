// Stand-in for Unity 4's UnityEngine.StaticBatchingUtility: batching only speeds up drawing, and nothing is drawn.
namespace UnityEngine
{
    public static class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot)
        {
        }
    }
}
