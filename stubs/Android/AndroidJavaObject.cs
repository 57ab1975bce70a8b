// Stand-in for Unity 4's AndroidJavaObject and AndroidJavaClass: calls of Java methods by name, answered by the activity stand-in.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Answers a call of a Java method; a name nobody answers is an error.
        internal virtual object Invoke(string methodName, object[] args)
        {
            throw new MissingMethodException(GetType().Name, methodName);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private const string UnityPlayer = "com.unity3d.player.UnityPlayer";

        public AndroidJavaClass(string className)
        {
            if (className != UnityPlayer)
                throw new ArgumentException("no Java class stands in for " + className);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName != "currentActivity")
                throw new MissingFieldException(UnityPlayer, fieldName);
            return (T)(object)AndroidActivity.Current;
        }
    }
}
