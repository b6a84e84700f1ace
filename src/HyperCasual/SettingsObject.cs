/*
 * Settings asset of type T, one for the program. The first read of Instance loads it from
 * Resources (SettingsPath), or makes a fresh one with its default values, and runs Init on it when
 * it is IInitializable, so every manager is ready from its first use.
 */
using HyperCasual.Settings;
using UnityEngine;

namespace HyperCasual
{
    public abstract class SettingsObject<T> : ScriptableObject where T : SettingsObject<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<T>(SettingsPath.ResourcesFolder + "/" + typeof(T).Name);
                    if (instance == null)
                    {
                        instance = CreateInstance<T>();
                    }
                    (instance as IInitializable)?.Init();
                }
                return instance;
            }
        }

        public bool IsInitialized { get; protected set; }
    }
}
