/*
 * Lives across scenes and runs delayed work in real time, unaffected by Time.timeScale.
 */
using System;
using System.Collections;
using UnityEngine;

namespace HyperCasual.Core
{
    public class ApplicationStatusDetector : SingletonMonoBehaviour<ApplicationStatusDetector>
    {
        protected override void AwakeValidly()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void DoAfterSeconds(float seconds, Action action)
        {
            StartCoroutine(After(seconds, action));
        }

        private IEnumerator After(float seconds, Action action)
        {
            yield return new WaitForSecondsRealtime(seconds);
            action();
        }
    }
}
