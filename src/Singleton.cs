using UnityEngine;
/// <summary>
/// Generic instance holder; Instance creates one on first access when none is set.
/// </summary>
public class Singleton<T> where T : MonoBehaviour {
    private static Singleton<T> _instance;
    public static Singleton<T> Instance
    {
get {
            if (_instance == null)
            {
                Singleton<T>._instance = new Singleton<T>();
            }
            return Singleton<T>._instance;
        }
    }

    /// <summary>
    /// Awake overwrites any lazily created instance with this one.
    /// </summary>
    private void Awake() {
        Singleton<T>._instance = this;
    }
}
