/*
 * Collects analytics events and passes them to a provider, either straight away or in batches that
 * skip repeats. PostEvent keeps only the latest event of each runtime type. SendAll turns each
 * pending event into JSON, compares it with the last JSON for that type, and sends only new or
 * changed events before clearing the pending set. The singleton is created on demand as a
 * GameObject that survives scene loads.
 */
using System.Collections.Generic;
using Gravity;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    public AnalyticsProviderType providerType = AnalyticsProviderType.VIGame;
    public bool enableDebug = false;

    private IAnalyticsProvider currentProvider;

    /// <summary>
    /// A second event of the same type posted before SendAll replaces the first.
    /// </summary>
    private Dictionary<System.Type, object> eventDictionary;
    /// <summary>
    /// Kept across SendAll calls so that unchanged events can be skipped later.
    /// </summary>
    private Dictionary<System.Type, string> cachedDictionary;

    private static AnalyticsManager instance;

    public static AnalyticsManager Instance
    {
        get
        {
            // Unity's bool test treats a destroyed component as missing, so a new one is created.
            if (!instance)
            {
                instance = CreateInstance();
            }

            return instance;
        }
    }

    static AnalyticsManager CreateInstance()
    {
        GameObject gameObject = new GameObject("AnalyticsManager");
        return gameObject.AddComponent<AnalyticsManager>();
    }

    void Awake()
    {
        CreateProvider();

        eventDictionary = new Dictionary<System.Type, object>();
        cachedDictionary = new Dictionary<System.Type, string>();

        DontDestroyOnLoad(gameObject);
    }

    private void OnDisable()
    {
        // Clearing the static reference makes the next Instance access build a fresh object with
        // empty caches.
        instance = null;
    }

    void CreateProvider()
    {
        currentProvider = new DummyAnalytisProvider();
        currentProvider.EnableDebug = enableDebug;

        currentProvider = new DummyAnalytisProvider();

        currentProvider.EnableDebug = enableDebug;
    }

    /// <summary>
    /// Rejects primitives and accepts enums, strings, structs and classes. For example, the value 5
    /// fails, while a string or an enum value passes.
    /// </summary>
    private bool CheckEventType(System.Type type)
    {
        if (type.IsPrimitive)
        {
            return false;
        }

        if (type.IsEnum || type == typeof(string))
        {
            return true;
        }

        if (type.IsValueType || type.IsClass)
        {
            return true;
        }

        return false;
    }

    public void PostEvent(System.Object e)
    {
        if (e == null)
        {
            Debug.LogWarning("event is null");
            return;
        }

        System.Type type = e.GetType();

        eventDictionary[type] = e;
    }

    public void SendStandardEvent(System.Object e)
    {
        if (e == null)
        {
            Debug.LogWarning("event is null");
            return;
        }

        System.Type type = e.GetType();
        if (!CheckEventType(type))
        {
            Debug.LogErrorFormat("Invalid event type {0}", type);
            return;
        }

        currentProvider.SendStandardEvent(e);
    }

    public void SendEvent(System.Object e)
    {
        if (e == null)
        {
            Debug.LogWarning("event is null");
            return;
        }

        System.Type type = e.GetType();
        if (!CheckEventType(type))
        {
            Debug.LogErrorFormat("Invalid event type {0}", type);
            return;
        }

        currentProvider.SendEvent(e);
    }

    public void SendAll()
    {
        foreach (var pair in eventDictionary)
        {
            System.Type type = pair.Key;
            System.Object e = pair.Value;
            // Events are compared by their JSON text, so two separate objects with the same
            // serialized content count as unchanged.
            string json = e.ToJson();
            bool sendEvent = false;

            string cachedJson;
            if (!cachedDictionary.TryGetValue(type, out cachedJson))
            {
                sendEvent = true;
            }
            else
            {
                if (json != cachedJson)
                {
                    sendEvent = true;
                }
            }
            
            // The cache is updated whether or not the event is sent. For example, JSON A is sent,
            // A again in the next round is skipped, and then B is sent.
            cachedDictionary[type] = json;
            if (sendEvent)
            {
                // The type check in SendEvent still applies, so a primitive is cached here but
                // logged as invalid and not sent.
                SendEvent(e);
            }
        }

        // Pending events are dropped after every pass, while the cached JSON is kept.
        eventDictionary.Clear();
    }
}
