// Stand-in for Unity 4's UnityEngine.Application: scene loading through the host's table, quitting, the data folder and the log callback.
namespace UnityEngine
{
    /// <summary>
    /// OpenURL here only logs the address, unlike Unity, which opens it, and isPlaying is fixed at
    /// true.
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;

        public static string loadedLevelName { get; internal set; }
        public static string persistentDataPath = "save";
        public static bool isPlaying = true;

        public static void LoadLevel(string name)
        {
            Host.RequestLevel(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Host.RequestLevel(name);
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Host.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }
}
