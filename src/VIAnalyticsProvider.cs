/*
 * Turns an event object into a name and a map of string properties, then passes both to the
 * platform service. Enum and string events become the name through ToString and carry no
 * properties. Other types use the type name and one entry per public instance field, holding that
 * field's ToString value. SendStandardEvent does nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Gravity;
using Gravity.Platform.Android;
using UnityEngine;

public class VIAnalyticsProvider : IAnalyticsProvider
{
    private bool enableDebug;

    private WBServiceProvider serviceProvider;

    public bool EnableDebug { get; set; }

    public VIAnalyticsProvider()
    {
        serviceProvider = WBServiceProvider.Instance;
    }

    public void SendEvent(object obj)
    {
        if (EnableDebug)
        {
            Debug.LogFormat("SendUnityEvent. event={0}", obj.ToJson());
        }

        Type type = obj.GetType();
        Dictionary<string, string> propertyDic = null;
        string eventName = null;
        if (type.IsEnum || type == typeof(string))
        {
            // For example, an enum value Start is sent as the event name Start with a null
            // property map.
            eventName = obj.ToString();
        }
        else
        {
            eventName = type.Name;
            propertyDic = new Dictionary<string, string>();
            foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type fieldType = fi.FieldType;
                string name = fi.Name;
                string content = Convert.ToString(fi.GetValue(obj));
                if (fieldType.IsEnum)
                {
                    content = content.ToString();
                }

                propertyDic.Add(name, content);
            }
        }

        serviceProvider.SendEvent(eventName, propertyDic);
    }

    public void SendStandardEvent(object obj)
    {
    }
}
