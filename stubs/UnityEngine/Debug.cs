// Stand-in for Unity 4's UnityEngine.Debug: log lines go to standard error and to the callback given to Application.RegisterLogCallback.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        // As in a player's release build.
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        private static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
            if (Application.logCallback != null)
                Application.logCallback(text, new StackTrace(2, false).ToString(), type);
        }
    }
}
