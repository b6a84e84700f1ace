/*
 * Shows a home button that returns the player to the hub scene, with different behaviour in the
 * scene at build index 4. Elsewhere, a click or a "BackMenu" event disposes the view, tears down
 * the ad, scene, profile and high-score managers, reports the level finished and loads the hub
 * scene. In scene 4 the click only dispatches "BackMenu" for other listeners to handle.
 */
using FairyGUI;
using Caltevia.TileMaster;
using UnityEngine;
using UnityEngine.SceneManagement;
using SceneManager = UnityEngine.SceneManagement.SceneManager;

public class ReturnHome : BaseSprite
{
    public ReturnHome() : base()
    {
        Input.multiTouchEnabled = true;//多点触摸
        Debug.Log(PayManager.heng + "1111111111111111111111111111" + PayManager.shu);
        // Outside scene 4 the design size is reset to 800x1600, while scene 4 keeps whatever
        // PayManager already holds.
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            PayManager.heng = 800;
            PayManager.shu = 1600;
        }

        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu, UIContentScaler.ScreenMatchMode.MatchHeight);
        createUIAsync("MainScene", "ReturnHome", uiComplete);

    }

    /// <summary>
    /// 界面创建完成事件
    /// </summary>
    /// <param name="_data"></param>
    private void uiComplete(object _data)
    {
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        }
        GButton startButton = mainView.GetChild("n0") as GButton;
        
        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            Debug.Log("一球入洞游戏");
            // Scene 4 moves the button and shrinks it to 70%.
            startButton.SetXY(37.9f, 59);
            startButton.scale = new Vector2(0.7f, 0.7f);
        }//一球入洞游戏按钮显示问题
        startButton.onClick.Add(ReturnHomeClick);
    }
    private void BackMenu(object data)
    {
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            // The listener is removed before the teardown so it does not stay registered after the
            // view is disposed.
            EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
            ReturnHomeClick();
        }
    }
    private void ReturnHomeClick()
    {
        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            EventManager.GetInstance.DispatchEvent("BackMenu", null);
            return;
        }
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        Debug.Log("点击到了钢琴方块返回主页");
        dispose();
        EventManager.GetInstance.DispatchEvent("OnBackMenu", null);
        ADManager.Dispose();
        Debug.Log("删除不用的物体");
        GameObject.Destroy(GameObject.Find("ScenesManager"));
        GameObject.Destroy(GameObject.Find("ProfileHelper"));
        GameObject.Destroy(GameObject.Find("HighScoreManager"));
        Debug.Log("删除不用的物体成功");
        AndroidManager.FinishLevel("gqfk", "");
        ADManager.Instance.CloseAd("banner");
        GameObject.Destroy(GameObject.Find("ADManager"));

        // Unity finishes this scene load in the next frame, so the ad call below still runs in
        // this one.
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
        Debug.Log("退出场景成功");
    }

    private void loadMenu(object param) {

        Debug.Log("sssssssssssssssss111111111111111111111111111111");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");

    }
}
