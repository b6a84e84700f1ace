/*
 * Runs scheduled actions and other tasks as coroutines on one GameObject that is kept across
 * scene loads and made on first use.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Gravity.ColorRoad
{
    public class TimeService : MonoBehaviour
    {
        private static TimeService instance;

        public static TimeService Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<TimeService>();
                    if (!instance)
                    {
                        GameObject go = new GameObject("TimeService");
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<TimeService>();
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// A task that calls action once delay has passed in real time; nothing runs until StartTask.
        /// </summary>
        public IEnumerator CreateScheduledAction(Action action, TimeSpan delay)
        {
            yield return new WaitForSecondsRealtime((float)delay.TotalSeconds);
            action();
        }

        public void StartTask(IEnumerator task)
        {
            StartCoroutine(task);
        }

        public void StopTask(IEnumerator task)
        {
            StopCoroutine(task);
        }
    }
}
