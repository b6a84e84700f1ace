/*
 * A global registry that maps event names to multicast Event_CallBack delegates. ADManager uses it
 * to route native ad callbacks to game code. Each name has at most one EventArg in callbackList.
 * Adding extends that entry's delegate, removing shrinks it and drops the entry once empty, and
 * dispatching invokes whatever is attached.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventArg : System.EventArgs
{
    /// <summary>
    /// Chooses the '_video_' or '_ready_' suffix in ADManager's listener methods. None registers
    /// nothing.
    /// </summary>
    public enum EventType
    {
        None,
        Video,
        Ready
    }
    public string ArgName;
    public Event_CallBack CallBack;
}
/// <summary>
/// 事件管理类==此类只用于全局类的扩张/监听/解除 方法（未加入自动销毁）
/// </summary>
public class EventManager
{
    /// <summary>
    /// Created eagerly with the type, so GetInstance never returns null.
    /// </summary>
    private static EventManager eventManager = new EventManager();
    private EventManager() { }

    public static EventManager GetInstance
    {
        get
        {
            return eventManager;
        }
    }
    List<EventArg> callbackList = new List<EventArg>();

    /// <summary>
    /// 注册监听
    /// </summary>
    public void AddEventListener(string eventName, Event_CallBack listener)
    {
        var temp = callbackList.Find(a => a.ArgName == eventName);
        if (temp == null)
        {
            temp = new EventArg();
            temp.ArgName = eventName;
            temp.CallBack = listener;
            callbackList.Add(temp);
        }
        else
        {
            // Removing before adding keeps a listener from being attached twice, so a repeated
            // registration still fires once per dispatch.
            temp.CallBack -= listener;
            temp.CallBack += listener;
        }
    }
    /// <summary>
    /// 解除监听 
    /// </summary>
    public void RemoveEventListener(string eventName, Event_CallBack listener)
    {
        var temp = callbackList.Find(a => a.ArgName == eventName);
        if (temp != null)
        {
            temp.CallBack -= listener;
            // The entry is dropped when its last listener leaves, after which dispatching that
            // name does nothing.
            if (temp.CallBack == null)
            {
                callbackList.Remove(temp);
            }
        }
    }

    /// <summary>
    /// 事件分发
    /// </summary>
    public void DispatchEvent(string eventName, object sender = null)
    {
        var temp = callbackList.Find(a => a.ArgName == eventName);
        if (temp != null)
        {
            temp.CallBack(sender);
        }
    }
    /// <summary>
    /// 解除所有监听
    /// </summary>
    public void RemoveAllEvent()
    {
        // Walks backwards because each call can remove the current entry. Passing the entry's
        // whole delegate subtracts all its listeners, which empties and removes that entry.
        for (int i = callbackList.Count - 1; i >= 0; i--)
        {
             RemoveEventListener(callbackList[i].ArgName, callbackList[i].CallBack);
        }
    }
}
