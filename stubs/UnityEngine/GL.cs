// Stand-in for Unity 4's UnityEngine.GL: nothing is drawn, so there is no buffer to clear.
namespace UnityEngine
{
    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }
}
