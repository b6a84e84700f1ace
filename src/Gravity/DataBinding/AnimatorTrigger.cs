/*
 * Wraps two events so that callers can raise SetEvent or ResetEvent through SetTrigger and
 * ResetTrigger. Each call does nothing when no handler is subscribed.
 */
using System;

namespace Gravity.DataBinding
{
    public class AnimatorTrigger
    {
        public event Action SetEvent;

        public event Action ResetEvent;

        public void SetTrigger()
        {
            if(SetEvent != null)
            {
                SetEvent();
            }
        }

        public void ResetTrigger()
        {
            if(ResetEvent != null)
            {
                ResetEvent();
            }
        }
        
    }
}
