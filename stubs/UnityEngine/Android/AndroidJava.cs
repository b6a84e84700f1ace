// Stand-in for the Unity engine: the Java bridge (no device here, so every call answers with a default value) and the UnityEngine.iOS namespace, which the piano tiles menu imports without calling anything in it.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public string className { get; }
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        static T Default<T>() => default;
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Default<T>();
        public T GetStatic<T>(string fieldName) => Default<T>();
        public IntPtr GetRawClass() => IntPtr.Zero;
        public IntPtr GetRawObject() => IntPtr.Zero;
        public void Dispose() { }
    }

    public struct jvalue { }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature) => IntPtr.Zero;
        public static jvalue[] CreateJNIArgArray(object[] args) => new jvalue[args.Length];
    }

    public static class AndroidJNI
    {
        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args) => IntPtr.Zero;
        public static void DeleteLocalRef(IntPtr obj) { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.iOS
{
    public enum DeviceGeneration { Unknown = 0 }
}
