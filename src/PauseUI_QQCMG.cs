/*
 * Pause screen that, once built, wires the continue and return-home buttons and opens the native
 * ad "yuans" over the hidden placeholder image img_nativePic. Both buttons close that ad before
 * handing control to BallMove. The BackMenu event tears the screen down and leaves for the main
 * scene after 0.15 seconds.
 */
using FairyGUI;

using System;
using UnityEngine;


public class PauseUI_QQCMG : BaseSprite
{
    GComponent btn_returnHomeInPause;
    GComponent btn_continueInPause;
    GImage img_nativePic;

    /// <summary>
    /// Design resolution that OpenYuanSheng scales from when converting to screen pixels.
    /// </summary>
    public class WINSIZE
    {
        public static int width = 640;
        public static int height = 1136;
    }

    /// <summary>
    /// Native ad size in design units, scaled to the screen by OpenYuanSheng.
    /// </summary>
    public class YuanShengPic
    {
        public static int width = 512;
        public static int height = 288;
    }
    public PauseUI_QQCMG()
    {
        createUIAsync("MainView_QQCMG", "PauseUI", uiComplete, false, "Sprite", false);
    }

    public void uiComplete(System.Object _data)
    {
        btn_returnHomeInPause = mainView.GetChild("btn_returnHomeInPause").asCom;
        btn_returnHomeInPause.onClick.Add(btn_returnHomeInPauseOnClick);
        btn_continueInPause = mainView.GetChild("btn_continueInPause").asCom;
        btn_continueInPause.onClick.Add(btn_continueInPauseOnClick);
        img_nativePic = mainView.GetChild("img_nativePic").asImage;
        img_nativePic.visible = false;
        ADOpenYuanSheng();
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    void BackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        dispose();
        ADManager.Dispose();
        AndroidManager.FinishLevel("qqcmg", "");
        doOnce(0.15f,loadMenu);
    }
    private void loadMenu(object param)
    { 
        ADManager.Instance.CloseAd("banner");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }

    void ADOpenYuanSheng()
    {
        float x = img_nativePic.x;
        float y = img_nativePic.y;
        float yuanScale = 0.563f;
        // The placeholder's y is scaled by the screen aspect over 0.563; on a 640 by 1136 root,
        // 0.5634 / 0.563 is about 1.0007, so y stays almost unchanged.
        float topAndBottomPosY = GRoot.inst.width / (GRoot.inst.height) / yuanScale * y;

        OpenYuanSheng("yuans", YuanShengPic.width, YuanShengPic.height, (int)(x - 1), (int)topAndBottomPosY);
    }

    void OpenYuanSheng(string name,int width, int height, int x, int y)
    {
        // Integer math multiplies before dividing to keep precision; on a 1080 by 1920 screen the
        // 512 by 288 ad becomes 864 by 486, since 552960 / 1136 is truncated.
        int cWidth = (width * Screen.width / WINSIZE.width);
        int cHeight = (height * Screen.height / WINSIZE.height);
        int cX = (x * Screen.width / WINSIZE.width);
        int cY = (int)((y * Screen.height / WINSIZE.height));
        ADManager.Instance.OpenAdYuanSheng(name, cWidth, cHeight, cX, cY);
    }

    //返回主页面
    void btn_returnHomeInPauseOnClick()
    {
        GameManager_QQCMG.isContinueGame = false;
        ADManager.Instance.CloseAd("yuans");
        SoundManager_QQCMG.PlayBtn(); 
        GameObject.FindObjectOfType<BallMove>().ReturnMain();
    }

    //继续游戏
    void btn_continueInPauseOnClick()
    {
        GameManager_QQCMG.isContinueGame = true;
        ADManager.Instance.CloseAd("yuans");
        SoundManager_QQCMG.PlayBtn();
        GameObject.FindObjectOfType<BallMove>().GameContinue();
    }
}
