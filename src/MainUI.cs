/*
 * In-level menu overlay that turns visible 0.25 s after loading and opens the skin screen. Its
 * back button returns to the main menu: backMenu disposes the view, signals OnBackMenu, tears down
 * ads and reports the level finish. 0.15 s later it loads the main scene, opens the "game_out" ad
 * and dispatches BackMenu.
 */
using UnityEngine;
using FairyGUI;
using LitJson;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainUI : BaseSprite
{
    public MainUI()
    {
        createUIAsync("Main", "MainUI", uiComplete, true, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("pushUI").asCom.visible = false;
        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            mainView.GetChild("backBtn").visible = false;
        }
        mainView.GetChild("backBtn").onTouchBegin.Add(backMenu);
        mainView.GetChild("n22").onClick.Add(SaveBallOpenSkin);
        doOnce(0.25f, showUI, null);
    }
    private void SaveBallOpenSkin()
    {
        Debug.Log("点击皮肤按钮");
        new SaveSkinUI();
        // SaveIsSkin is set after SaveSkinUI is created and is cleared again by DiamondUI's
        // BackMenu.
        SaveDataManager.Instance.SaveIsSkin = true;
    }


    private void showUI(object param)
    {
        mainView.visible = true;
    }

    /// <summary>
    /// 回到主菜单
    /// </summary>
    public void backMenu()
    {
        dispose();
        EventManager.GetInstance.DispatchEvent("OnBackMenu", null);
        ADManager.Dispose();
        AndroidManager.FinishLevel("shqq", "");
        doOnce(0.15f, loadMenu, null);
    }

    private void loadMenu(object param)
    {
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
        EventManager.GetInstance.DispatchEvent("BackMenu", null);
    }

    public void BeginGame()
    {
        dispose();
    }
}
