/*
 * Shows level timing on a Text label, choosing its behavior by the value of path. OnEnable sets up
 * a data binding, then either subscribes to EventManager timing events or reads the saved best
 * time from PlayerPrefs. For the "HistoryPerfectTime1" path, the HistoryPerfectTime handler
 * compares the new clear time with the best stored under "LevelHole" plus
 * ADInstance.Instance.Customs, saves the smaller one and displays it. OnDisable removes the same
 * event listeners that OnEnable added, and OnDestroy removes the binding.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
namespace Gravity.DataBinding
{
    [Binder]

    [RequireComponent(typeof(Text))]

    [AddComponentMenu("Gravity/DataBinding/Binder/UI/Text Binder")]
    public class TextBinder  : MonoBehaviour
    {
        /// <summary>
        /// Used both as the binding path and as the mode switch compared in OnEnable, Update and
        /// OnDisable.
        /// </summary>
        public string path;
        /// <summary>
        /// When empty, values are shown with ToString(); otherwise they go through string.Format
        /// with the value as argument {0}.
        /// </summary>
        public string formatString;

        private Text target;

        private IBinding binding;
        private IDataContext dataContext;

    
        /// <summary>
        /// Write-only member that the Binding made in CreateBinding targets by the name "Text";
        /// each write is routed to SetText.
        /// </summary>
        public object Text
        {
            set
            {
                SetText(value);
            }
        }
        void OnEnable()
        {  
            target = GetComponent<Text>();
            if (target == null)
            {
                Debug.LogError("Require Text Component", gameObject);
                return;
            }
            if (binding == null)
                CreateBinding();
            if (path == "TimeCount")
            {
                // Initial countdown text shown before the first "TimeCount" event arrives.
                target.text = "9";
                EventManager.GetInstance.AddEventListener("TimeCount", TimeCount);//用Event通知
            }
            if (path == "TimeConsume")
            {
                EventManager.GetInstance.AddEventListener("TimeConsume", TimeConsume);//用Event通知
                // Dispatches the stored HoleTime right after subscribing, so the label fills at
                // once through TimeConsume.
                EventManager.GetInstance.DispatchEvent("TimeConsume", ADInstance.Instance.HoleTime);
            }
            if (path == "HistoryPerfectTime1")
            {
                Debug.Log("HistoryPerfectTime1");
              
                EventManager.GetInstance.AddEventListener("HistoryPerfectTime", HistoryPerfectTime);//用Event通知
                EventManager.GetInstance.DispatchEvent("HistoryPerfectTime", ADInstance.Instance.HoleTime);
         
            }
            if (path == "HistoryPerfectTime")
            {
                Debug.Log("HistoryPerfectTime");
                  // Displays the stored best time for the current level, or "_:_:_" when none is
                  // saved.
                  target.text= PlayerPrefs.GetString("LevelHole" + ADInstance.Instance.Customs, "_:_:_");
            }
        }
        void Update()
        {
            // Each frame, copies the displayed text into ADInstance.Instance.HoleTime so
            // TimeConsume and HistoryPerfectTime can read it.
            if (path == "TimeCounter")
            {
                ADInstance.Instance.HoleTime = target.text;              
            }
        }

        void TimeCount(object ob)
        {
           
           
           if (target)
            {
                target.text = ob.ToString();
            }
       
        }
        void HistoryPerfectTime(object ob)
        {
            Debug.Log(PlayerPrefs.GetString("LevelH222222ole" + ADInstance.Instance.Customs)+"<<<<<<<<<<<"+ob.ToString());
            // On the first clear nothing is stored yet, so the new time is saved, which makes
            // every field compare equal below.
            if (PlayerPrefs.GetString("LevelHole" + ADInstance.Instance.Customs) == "")
            {
                PlayerPrefs.SetString("LevelHole" + ADInstance.Instance.Customs, ob.ToString());
            }
            // Compares the colon-separated fields from left to right, and the first field that
            // differs decides the result.
            String[] ss = ob.ToString().Split(':');
          String [] csss=  PlayerPrefs.GetString("LevelHole" + ADInstance.Instance.Customs, ob.ToString()).Split(':');
            Debug.Log("长度" + ss.Length);
            for (int i = 0;i< ss.Length; i++)
            {
                Debug.Log(ss[i] + "对比" + csss[i]);
                if (ss[i] != csss[i])
                {
                    // Example: new "1:10" against stored "1:20" has an equal first field, then 10
                    // < 20, so "1:10" is saved and later shown.
                    if (int.Parse(ss[i]) < int.Parse(csss[i]))
                    {
                        PlayerPrefs.SetString("LevelHole" + ADInstance.Instance.Customs, ob.ToString());
                        Debug.Log("更新历史最高");
                       
                    }
                    else
                    {
                        // The stored time is better, so it is shown and the method stops.
                        target.text = PlayerPrefs.GetString("LevelHole" + ADInstance.Instance.Customs, ob.ToString());
                        return;
                    }
                }
               
            }
            Debug.Log("{}{}{}{}{}{}}{");
            target.text = PlayerPrefs.GetString("LevelHole" + ADInstance.Instance.Customs, ob.ToString());
            Debug.Log("更新历史最高");
        }
        void TimeConsume(object ob)
        {
            Debug.Log("通关用时");
            if (target)
            {
                target.text = ob.ToString();
            }

        }
        void OnDestroy()
        {
            BindingUtility.RemoveBinding(binding, dataContext);
        }

        /// <summary>
        /// Only the paths that subscribed in OnEnable need to unsubscribe here.
        /// </summary>
        void OnDisable()
        {
            if (path == "TimeCount")
            {
                EventManager.GetInstance.RemoveEventListener("TimeCount", TimeCount);
            }
            if (path == "TimeConsume")
            {
                EventManager.GetInstance.RemoveEventListener("TimeConsume", TimeConsume);
            }
            if (path == "HistoryPerfectTime1")
            {
                EventManager.GetInstance.RemoveEventListener("HistoryPerfectTime", HistoryPerfectTime);
            }
        }
        void CreateBinding()
        {
            //绑带操作
            binding = new Binding(path, this, "Text");
            // Also fills dataContext, which OnDestroy needs in order to remove this binding.
            BindingUtility.AddBinding(binding, transform, out dataContext);
        }


        void SetText(object value)
        {
            if (string.IsNullOrEmpty(formatString))
            {
                if (value == null)
                    target.text = null;
                else
                    target.text = value.ToString();
            }
            else
                target.text = string.Format(formatString, value);
        }
    }
}
