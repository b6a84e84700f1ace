/*
 * Builds the "Main" view from the "MainG" package asynchronously and, once it exists, wires button
 * n2 to restart the game. The same view disposes itself when the "TuiChu" or "BackMenu" event
 * arrives, and each of those handlers removes only its own listener.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.UI;
using Lean.Touch;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;

public class DemoText : BaseSprite
{
    public DemoText() : base()
    {
        createUIAsync("MainG", "Main", uiComplete);
        
    }
    private void closeFGUI(object _data)
    {
        Debug.Log("guanbi");
        this.dispose();
        EventManager.GetInstance.RemoveEventListener("TuiChu", closeFGUI);
    }

    private void startClick()
    {
        Debug.Log("点击到了按钮");
        Debug.Log("点击暂停按钮");
        dispose();

        MonoSingleton<Caltevia.TileMaster.SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.SettingUI);
        // The view is disposed first, then SettingUI and MainGame are opened in that order,
        // MainGame with the "replay" argument.
        MonoSingleton<Caltevia.TileMaster.SceneManager>.Instance.OpenScene(ProjectConstants.Scenes.MainGame, "replay");
        Debug.Log("重新加载游戏场景");
    }
    /// <summary>
    /// 界面创建完成事件
    /// </summary>
    /// <param name="_data"></param>
    private void uiComplete(object _data)
    {
        Debug.Log("当前界面加载完成");

        GButton startButton= mainView.GetChild("n2") as GButton;
        startButton.y = 1268;
        startButton.onClick.Add(startClick);
        // Listeners are added only after the view has loaded, so neither event can dispose it
        // earlier.
        EventManager.GetInstance.AddEventListener("TuiChu", closeFGUI);

        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

    }
    private void BackMenu(object obj)
    {
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        
    }
    private void OnDestroy()
    {
        Debug.Log("sssssssssssssssssssssssssss");
    }

}
