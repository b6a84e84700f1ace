/*
 * Hosts the launcher and loads the game scene it picks. Start registers for LoadScene before
 * creating MainSceneSp, whose launchers dispatch that event. loadScene1 prefixes the streaming
 * assets folder, and LoadScene2 opens the bundle named before "%", if there is one, then loads the
 * scene named after it, feeding progress to the launcher's bar until activation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;
using system.tool;
public class MainSceneUI : MonoBehaviour
{

    private MainSceneSp ui;
    private AsyncOperation async;
    private string sceneName;
    private float progressValue;
    private bool IsBundle;
    /// <summary>
    /// AndroidManager has to be added and initialised here, before Start builds MainSceneSp,
    /// because that constructor already queries it.
    /// </summary>
    void Awake()
    {
        this.gameObject.AddComponent<AndroidManager>();
        AndroidManager.Init();
    }
    void Start()
    {
        
        Input.multiTouchEnabled = false;
        //使用这个自适应界面，宽和高按实际情况修改
        GRoot.inst.SetContentScaleFactor(640, 1136, UIContentScaler.ScreenMatchMode.MatchWidth);
        EventManager.GetInstance.AddEventListener("LoadScene", loadScene1);
        ui = new MainSceneSp();
        // A bundle kept from an earlier game load is unloaded, together with its loaded assets,
        // when this scene starts again.
        if (PayManager.ab)
        {
            PayManager.ab.Unload(true);
            PayManager.ab = null;
        }
    }
    void loadScene1(object _data)
    {
        Debug.Log("fffffffffffffffffffffffffffffffffffffff"+sceneName);
        sceneName = _data.ToString();
        string path = Application.streamingAssetsPath + sceneName;
        StartCoroutine(LoadScene2(path));
    }
    IEnumerator LoadScene2(string path)
    {
        string[] GamePath = path.Split('%');
        Debug.Log(GamePath[0]);
        Debug.Log(GamePath[1]);
        if (GamePath[0] == Application.streamingAssetsPath)
        {
            IsBundle = true;
        }
        else
        {
            // Storing the bundle in PayManager.ab is what lets Start unload it on the way back.
            AssetBundle bundle = AssetBundle.LoadFromFile(GamePath[0]);
            yield return bundle;
            if (bundle)
            {
                PayManager.ab = bundle;
            }
        }        
        async = SceneManager.LoadSceneAsync(GamePath[1]);
        //progress将返回0-0.9之间
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            // Scaling by 1.12 lifts the 0.9 cap to 1.008, so the bar reaches full and the branch
            // below runs; a progress of 0.5 shows as 56.
            progressValue = async.progress*1.12f;
            if (progressValue >= 1)
            {
                Debug.Log("大于");
                // This branch can repeat on each frame until isDone; hasDispose stops bar updates
                // once hide has disposed the view.
                if (!ui.hasDispose)
                {
                    Debug.Log("大于22222222222222222"+(progressValue*100f));
                    ui.mainView.GetChild("bar").asProgress.value = (progressValue * 100f);
                    Invoke("SetSceneIndex", 1f);
                }
                async.allowSceneActivation = true;
                ui.hide();
                ADInstance.Instance.IsScene = false;
            }
            else
            {
                ui.mainView.GetChild("bar").asProgress.value = (progressValue * 100f);                
            }
            yield return null;
        }

    }
    private void SetSceneIndex()
    {
        
    }
}
