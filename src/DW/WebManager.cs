using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace DW
{
    /// <summary>
    /// http 请求，返回 json
    /// </summary>
    public class WebManager
    {
        private static WebManager _inst;
        private Runner runner;

        public static WebManager getInst()
        {
            if (_inst == null)
            {
                _inst = new WebManager();
            }
            return _inst;
        }

        public void httpGet(string url, Action<JsonData> callback)
        {
            if (runner == null)
            {
                var go = new GameObject("WebManager");
                GameObject.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            runner.StartCoroutine(get(url, callback));
        }

        private IEnumerator get(string url, Action<JsonData> callback)
        {
            using (var www = UnityWebRequest.Get(url))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.Log("WebManager:" + url + " " + www.error);
                    yield break;
                }
                callback(JsonMapper.ToObject(www.downloadHandler.text));
            }
        }

        private class Runner : MonoBehaviour
        {
        }
    }
}
