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
        public void Dispose() { }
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
