using UnityEngine;
/// <summary>
/// Generic component holder; Instance adds one on a new GameObject on first access when none is set.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T _instance;
    public static T Instance
    {
get {
            if (_instance == null)
            {
                Singleton<T>._instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return Singleton<T>._instance;
        }
    }

    /// <summary>
    /// Awake overwrites any lazily created instance with this one.
    /// </summary>
    private void Awake() {
        Singleton<T>._instance = this as T;
    }
}
