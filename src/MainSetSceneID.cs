/*
 * Fetches a remote config string for a project id and saves it in PlayerPrefs under "config".
 * Start keeps the first instance across scenes and, when the saved config has fewer than three
 * comma-separated parts, runs StartTime every 2 seconds. The id arrives through SetProjectID,
 * which requests the config immediately. resetConfig saves any gameConfig.config value, sets
 * PayManager.IsDuoMo and resets SceneIndex to 0.
 */
using System;
using DW;
using LitJson;
using UnityEngine;

public class MainSetSceneID : MonoBehaviour
{
    private static bool isExist = false;
    private static string config;
    private static string Id = "";
    void Start()
    {
        if (!isExist)
        {
            DontDestroyOnLoad(this.gameObject);
            isExist = true;
        }

        // The static field is the fallback, so a value already fetched during this run is used
        // when nothing has been saved yet.
        config = PlayerPrefs.GetString("config", config ?? "");
        string[] str = config.Split(',');
        Debug.Log("MainSetSceneID"+ str.Length);
        if (str.Length < 3)
        {
            InvokeRepeating("StartTime",0 , 2.0f);
        }
    }

    private void StartTime()
    {
        Debug.Log("MainSetSceneID开始获取服务器数据"+Application.platform);
        // Polling stops only once an id is set and IsDuoMo is true; until then, each tick on iOS
        // or macOS repeats the request unless the id equals the fixed marker string.
        if (Id != "") {
            if (PayManager.IsDuoMo) {
                Debug.Log("MainSetSceneID关闭》》》》CancelInvoke");
                CancelInvoke();
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                if("MainSetSceneID获取为空项目id" != Id) {
                    Debug.Log("MainSetSceneID获取后台id");
                    WebManager.getInst().httpGet("https://api.iconpush.example/wxIconPush?appid="+Id, resetConfig);
                }
            }
        }
    }

    public void SetProjectID(string param) {
        Debug.Log("Ios平台设置主页游戏模式:"+param);
        Id = param;
        WebManager.getInst().httpGet("https://api.iconpush.example/wxIconPush?appid="+Id, resetConfig);
    }

    private static void resetConfig(JsonData data)
    {
        Debug.Log("MainSetSceneID获取到服务器回调了");
        if (data.ContainsKey("gameConfig"))
        {
            if (data["gameConfig"].ContainsKey("config"))
            {
                config = data["gameConfig"]["config"]+"";
                Debug.Log(config);
                PlayerPrefs.SetString("config", config);
                PayManager.IsDuoMo = true;
                PlayerPrefs.SetInt("SceneIndex", 0);
            }
        }
    }
}
