/*
 * Runs one action on a background thread each time DoWork signals it, until Stop is signalled.
 */
using System.Threading;
using UnityEngine;
using System;

namespace Gravity.ColorRoad
{
    public class WorkerThread
    {
        private ManualResetEvent quitEvent;
        /// <summary>
        /// This event resets itself automatically, so several DoWork calls made while the action
        /// runs collapse into a single further run.
        /// </summary>
        private AutoResetEvent runEvent;
        

        Thread workThread;
        Action action;
        bool enableDebug = false;
        public WorkerThread(Action action)
        {
            this.action = action;
        }
        /// <summary>
        /// Stop and DoWork need Start to have run first, because the events are created here.
        /// </summary>
        public void Start()
        {
            if (enableDebug)
            {
                Debug.Log("Start BackgroundWorker");
            }
            quitEvent = new ManualResetEvent(false);
            runEvent = new AutoResetEvent(false);
            workThread = new Thread(new ThreadStart(Proc));
            workThread.Name = "Worker";
            workThread.IsBackground = true;
            workThread.Start();
        }
        public void Stop()
        {
            if (enableDebug)
            {
                Debug.Log("Stop BackgroundWorker");
            }
            quitEvent.Set();
        }
        public void DoWork()
        {
            runEvent.Set();
        }
        void Proc()
        {
            if (enableDebug)
            {
                Debug.Log("Begin Proc");
            }
            WaitHandle[] handles = { runEvent, quitEvent };
            while (true)
            {
                WaitHandle.WaitAny(handles);
                // Quit is checked after every wake, so when both events are set the loop exits
                // without running the action. Stop does not wait for a running action to finish.
                if (quitEvent.WaitOne(0))
                    break;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // An exception from the action is logged, and the loop goes back to waiting.
                    Debug.LogError(e);
                }
            }
            if (enableDebug)
            {
                Debug.Log("End Proc");
            }
        }
    }
}
