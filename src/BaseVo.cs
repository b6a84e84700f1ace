/*
 * A string-keyed event bus. Each event name owns one EventArg whose multicast CallBack collects
 * its listeners, and DispatchEvent invokes that CallBack with an optional sender.
 */
using System.Collections.Generic;

public class BaseVo
{
    private List<EventArg> callbackList = new List<EventArg>();

    public void AddEventListener(string eventName, Event_CallBack listener)
    {
        EventArg arg = callbackList.Find(delegate (EventArg a)
        {
            return a.ArgName == eventName;
        });
        if (arg == null)
        {
            arg = new EventArg();
            arg.ArgName = eventName;
            arg.CallBack = listener;
            callbackList.Add(arg);
        }
        else
        {
            // A later listener for an existing name is combined into the same delegate, so one
            // dispatch calls the listeners in the order they were added.
            arg.CallBack += listener;
        }
    }
    public void RemoveEventListener(string eventName, Event_CallBack listener)
    {
        EventArg arg = callbackList.Find(delegate (EventArg a)
        {
            return a.ArgName == eventName;
        });
        if (arg != null)
        {
            arg.CallBack -= listener;
            // Removing the last listener leaves CallBack null, so the entry for that name is
            // dropped.
            if (arg.CallBack == null)
            {
                callbackList.Remove(arg);
            }
        }
    }
    public void DispatchEvent(string eventName, object sender = null)
    {
        EventArg arg = callbackList.Find(delegate (EventArg a)
        {
            return a.ArgName == eventName;
        });
        if (arg != null)
        {
            arg.CallBack(sender);
        }
    }
    public void Dispose()
    {
        // The loop runs backward because removing the whole delegate of an entry drops that entry
        // from callbackList.
        for (int i = callbackList.Count - 1; i >= 0; i--)
        {
            RemoveEventListener(callbackList[i].ArgName, callbackList[i].CallBack);
        }
    }
}
