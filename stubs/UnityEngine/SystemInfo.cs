// Stand-in for Unity 4's UnityEngine.SystemInfo: a fixed device.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "StandIn Phone"; }
        }

        public static int systemMemorySize
        {
            get { return 2048; }
        }

        public static int graphicsMemorySize
        {
            get { return 512; }
        }
    }
}
