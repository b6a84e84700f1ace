/*
 * Keeps an ordered list of callbacks that take a sender and a property name, and calls each one in
 * turn on Invoke; Add and Remove ignore null.
 */
using System;
using System.Collections.Generic;

namespace Gravity.DataBinding
{
    public class BindingEvent
    {
        List<Action<object, string>> actionList;
        int invokeIndex = -1;

        public BindingEvent()
        {
            actionList = new List<Action<object, string>>();
        }

        public void Add(Action<object, string> action)
        {
            if(action == null){return;}
            actionList.Add(action);
        }

        public void Remove(Action<object, string> action)
        {
            if(action == null){return;}
            int index = actionList.IndexOf(action);
            if(index < 0){return;}
            actionList.RemoveAt(index);
            if(index <= invokeIndex){invokeIndex--;}
        }

        public void Invoke(object sender, string propertyName)
        {
            // Count is read on every pass, so a callback added during Invoke also runs in that
            // pass. Remove drops only the first match, so an action added twice still runs once
            // more.
            int outerIndex = invokeIndex;
            try
            {
                for(invokeIndex = 0; invokeIndex < actionList.Count; invokeIndex++)
                {
                    actionList[invokeIndex](sender, propertyName);
                }
            }
            finally
            {
                invokeIndex = outerIndex;
            }
        }
    }
}
