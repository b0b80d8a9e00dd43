// Stand-in for Unity's Java bridge: AndroidJavaClass finds the Java class by its name and calls its
// static methods; AndroidJavaProxy answers the Java side's calls by method name; UnityPlayer's
// UnitySendMessage calls a method by name on a GameObject, as the Java side does.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) => (T)Call(methodName, args);

        object Call(string methodName, object[] args)
        {
            MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return m.Invoke(null, args);
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }

        /// <summary>Called by the Java side: runs the C# method of that name.</summary>
        public virtual object Invoke(string methodName, object[] args) =>
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            GameObject target = GameObject.Find(gameObject);
            if (target)
                target.SendMessage(methodName, message);
        }
    }
}
