/*
 * Opens the banner ad on wake and drives an exit prompt. It uses the platform's native exit when
 * that is supported, and otherwise shows a custom panel that pauses time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Onclick : MonoBehaviour
{

    public GameObject UI;
    void Awake()
    {
        ADManager.Instance.OpenAd("banner");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void SetExirUI()
    {
        if (AndroidManager.IsSupportExit())
        {
            Debug.Log("支持退出游戏");
            AndroidManager.OpenExitGame();
        }
        else
        {
            Debug.Log("没有原生退出");
            // isExit stops a second request from reopening the ad and panel while the prompt is
            // showing; QuxiaoBut clears it and sets timeScale back to 1.
            if (!isExit)
            {
                Debug.Log("播放退出游戏按钮广告");
                ADManager.Instance.OpenAd("exit_game");
                UI.SetActive(true);
                isExit = true;
                Time.timeScale = 0;
            }
        }
    }

    bool isExit = false;

    public void QuxiaoBut()
    {
        print("quxiao");
        UI.SetActive(false);
        isExit = false;
        Time.timeScale = 1;
    }

    public void QuerenBut()
    {
        print("queren");
        AndroidManager.FinishLevel("gxqdzz", "");
        AndroidManager.ApplicationExit();
    }
}
