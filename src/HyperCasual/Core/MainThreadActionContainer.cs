/*
 * Runs actions handed in from any thread on the next Update of the main thread, in order.
 */
using System;
using System.Collections.Generic;

namespace HyperCasual.Core
{
    public class MainThreadActionContainer : SingletonMonoBehaviour<MainThreadActionContainer>
    {
        private readonly List<Action> actions = new List<Action>();

        protected override void AwakeValidly()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void AddActionOnUpdate(Action action)
        {
            lock (actions)
            {
                actions.Add(action);
            }
        }

        private void Update()
        {
            Action[] run;
            lock (actions)
            {
                run = actions.ToArray();
                actions.Clear();
            }
            foreach (var action in run)
            {
                action();
            }
        }
    }
}
