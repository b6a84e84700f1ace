/*
 * Exit confirmation dialog: it loads the "ExitUI" component, wires exit to quit the application
 * and cancel to close the dialog, and pauses time while active. At the 800x1600 content scale it
 * raises the stage camera's depth and enlarges and repositions the controls.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;


/// <summary>
/// 退出弹窗
/// </summary>
public class ExitUI : BaseSprite
{
    public ExitUI()
    {
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        createUIAsync("Main", "ExitUI", uiComplete, false, "Guide", true);
    }

    void uiComplete(object _data)
    {
        mainView.GetChild("exitBtn").onClick.Add(exitGame);
        mainView.GetChild("cancelBtn").onClick.Add(removeSelf);
        if (PayManager.heng == 800 && PayManager.shu == 1600)
        {
            GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 10;
            mainView.GetChild("n5").SetXY(105, 548);
            mainView.GetChild("n5").SetScale(1.2f, 1.2f);
            mainView.GetChild("exitBtn").SetXY(132, 810);
            mainView.GetChild("exitBtn").SetScale(1.2f, 1.2f);
            mainView.GetChild("cancelBtn").SetXY(427, 810);
            mainView.GetChild("cancelBtn").SetScale(1.2f, 1.2f);
        }
    }
    public override void SetActive(bool value)
    {
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        base.SetActive(value);

        if (value)
        {
            Time.timeScale = 0;
        }
        else
        {
            // Closing restores normal time except in build index 4, where time stays frozen.
            if (SceneManager.GetActiveScene().buildIndex != 4)
            {
                Time.timeScale = 1;
            }
        }
    }

    private void removeSelf(EventContext context)
    {
        // Puts the stage camera back to depth 1, undoing the 10 set for the 800x1600 layout, then
        // dispatches setPanel with "1".
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        SetActive(false);
        dispose();
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }

    private void exitGame(EventContext context)
    {
        Debug.Log("退出游戏");
        AndroidManager.ApplicationExit();
    }
}
