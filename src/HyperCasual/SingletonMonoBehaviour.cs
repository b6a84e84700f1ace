/*
 * One live component of type T. Instance returns the awake one, else finds it in the scene, else
 * makes a GameObject named after T for it. A second copy removes itself in Awake; the valid one
 * runs AwakeValidly. Subclasses with their own Awake skip that check and are found by Instance.
 */
using UnityEngine;

namespace HyperCasual
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(this);
                return;
            }
            instance = this as T;
            AwakeValidly();
        }

        protected virtual void AwakeValidly()
        {
        }
    }
}
