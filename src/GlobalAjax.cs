/*
 * Sends form-encoded POST requests and hands the parsed JSON reply to a callback. PostInGame turns
 * a key/value dictionary into a WWWForm and starts the Post coroutine on this component. Post
 * waits for the request and parses the body with SimpleJson before invoking the callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJson;



public class GlobalAjax : MonoBehaviour
{
    public static GlobalAjax Ins;

    private void Awake()
    {
        // Only the first instance is kept, so later instances leave Ins pointing at it.
        if (Ins == null)
        {
            Ins = this;
        }
    }

    private void testWWW()
    {

        Dictionary<string, object> dic = new Dictionary<string, object>();



        Ins.PostInGame(this, "https://api.vzhifu.net/wxPowerSwitch?wbappid=YOUR_APP_ID", dic, CanIBindPhone);
    }

    private void CanIBindPhone(JsonObject www)
    {
        Debug.Log("wwwwwwwwww");
        Debug.Log(www);
    }







    public delegate void PostCallback(JsonObject www);

    /// <summary>
    /// Post 请求 请求内发送参数键值对dic
    /// </summary>
    public void PostInGame(MonoBehaviour obj, string url, Dictionary<string, object> dic, PostCallback callback)
    {
        // A null dictionary becomes an empty form, so the POST still goes out with no fields.
        if (dic == null)
        {
            dic = new Dictionary<string, object>();
        }
        WWWForm form = new WWWForm();
        var keys = dic.Keys.ToArray();
        var values = dic.Values.ToArray();
        for (int index = 0; index < dic.Count; index++)
        {
            form.AddField(keys[index], values[index].ToString());
        }

        StartCoroutine(Post(url, form, callback));
        return;
    }

    public IEnumerator Post(string url, WWWForm form, PostCallback callback)
    {
        UnityWebRequest www = UnityWebRequest.Post(url, form);

        //开始发送
        yield return www.SendWebRequest();
        // On a network error, the response text is still parsed and passed to the callback.
        if (www.isNetworkError)
        {
            JsonObject data = SimpleJson.SimpleJson.DeserializeObject(www.downloadHandler.text) as JsonObject;
            if (callback != null)
            {
                callback(data);
            }
        }
        else
        {
            if (callback != null)
            {
                string value = www.downloadHandler.text;
                Debug.LogError(string.Format("config------>{0}", value));
                // The "as JsonObject" cast gives null when the body isn't a JSON object, so
                // callbacks can receive null.
                JsonObject data = SimpleJson.SimpleJson.DeserializeObject(value) as JsonObject;
                callback(data);
            }
        }
        www.Dispose();
    }
}
