/*
 * Singleton that sends HTTP GET requests and passes each reply, parsed as LitJson JsonData, to a
 * callback. On first use httpGet makes a hidden Runner component on a GameObject kept across scene
 * loads, because coroutines need a MonoBehaviour. It then runs get on that component with the
 * address rewritten by server. Failed requests are only logged and never reach the callback.
 */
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
            runner.StartCoroutine(get(server(url), callback));
        }

        // 运行时用环境变量 GAME_WEB_SERVER（如 http://127.0.0.1:8080）把服务器地址指到本机，路径和参数不变
        private static string server(string url)
        {
            string host = Environment.GetEnvironmentVariable("GAME_WEB_SERVER");
            if (string.IsNullOrEmpty(host))
            {
                return url;
            }
            // Keeps the path and query of url on the new host: host "H/" with url ".../api/a?b=1"
            // gives "H/api/a?b=1".
            return host.TrimEnd('/') + new Uri(url).PathAndQuery;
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
                // The callback runs inside the using, before the request is disposed.
                callback(JsonMapper.ToObject(www.downloadHandler.text));
            }
        }

        private class Runner : MonoBehaviour
        {
        }
    }
}
