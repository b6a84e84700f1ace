/*
 * Second exit dialog, loaded from "ExitUI2" and added directly to GRoot; it announces itself with
 * ShowExit2 and CloseExit2. Its exit button does not quit the application: it unpauses, disposes
 * the dialog and dispatches BackMenu. Cancel closes the dialog and dispatches setPanel "1".
 * SetActive pauses time while shown and resumes it when hidden. At the 800x1600 content scale,
 * SetPanel raises the stage camera and lays the controls out in one of two ways, depending on
 * screen aspect.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;


/// <summary>
/// 退出弹窗
/// </summary>
public class ExitUI2 : BaseSprite
{
    public ExitUI2()
    {
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        createUIAsync("Main", "ExitUI2", uiComplete, true, "Guide", true);
    }
    static bool IsExit;
    void uiComplete(object _data)
    {
        EventManager.GetInstance.DispatchEvent("ShowExit2", null);
        GRoot._inst.AddChild(mainView);
        mainView.GetChild("exitBtn").onClick.Add(exitGame);
        mainView.GetChild("cancelBtn").onClick.Add(removeSelf);
        // Only in the QQCMG scene, and only if a "WinUI" object exists, its scale is reset to one.
        if (PayManager.isQQCMGScene && GameObject.Find("WinUI")!=null)
        {
            GameObject.Find("WinUI").gameObject.transform.localScale = Vector3.one;
        }
        
        if (PayManager.heng == 800 && PayManager.shu == 1600)
        {
            SetPanel();
        }
    }

    private void SetPanel()
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 10;
        Debug.Log(Screen.height + "<<<<<<<<<<<>>>>>>>>" + Screen.width);
        // Screens below 2:1 height to width, e.g. 1920x1080 at 1.78, get the right-shifted x
        // positions; taller ones, e.g. 2340x1080 at 2.17, use x 50 and matching offsets.
        if ((float)Screen.height / (float)Screen.width < 2.0f)
        {
            Debug.Log("+++++++++++++++++++++++++++++++++sss++++");
            mainView.GetChild("n16").SetXY(145, 548);
            mainView.GetChild("n16").SetScale(1.4f, 1.4f);
            mainView.GetChild("n15").SetXY(145, 548);
            mainView.GetChild("n15").SetScale(1.4f, 1.4f);

            mainView.GetChild("cancelBtn").SetXY(182, 840);
            mainView.GetChild("cancelBtn").SetScale(1.4f, 1.4f);
            mainView.GetChild("exitBtn").SetXY(520, 840);
            mainView.GetChild("exitBtn").SetScale(1.4f, 1.4f);
            mainView.GetChild("n17").SetXY(145, 578);
            mainView.GetChild("n17").SetScale(1.4f, 1.4f);
            mainView.GetChild("n18").SetXY(145, 748);
            mainView.GetChild("n18").SetScale(1.4f, 1.4f);
        }
        else
        {
            mainView.GetChild("n16").SetXY(50, 548);
            mainView.GetChild("n16").SetScale(1.4f, 1.4f);
            mainView.GetChild("n15").SetXY(50, 548);
            mainView.GetChild("n15").SetScale(1.4f, 1.4f);

            mainView.GetChild("cancelBtn").SetXY(87, 840);
            mainView.GetChild("cancelBtn").SetScale(1.4f, 1.4f);
            mainView.GetChild("exitBtn").SetXY(425, 840);
            mainView.GetChild("exitBtn").SetScale(1.4f, 1.4f);
            mainView.GetChild("n17").SetXY(50, 578);
            mainView.GetChild("n17").SetScale(1.4f, 1.4f);
            mainView.GetChild("n18").SetXY(50, 748);
            mainView.GetChild("n18").SetScale(1.4f, 1.4f);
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
            Time.timeScale = 1;
        }
    }

    private void removeSelf(EventContext context)
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        Debug.Log("11111111111%%%%%%%%%%%%%%");
        EventManager.GetInstance.DispatchEvent("CloseExit2", null);
        // Unlike SetActive(false), this keeps time paused in build index 4.
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            Time.timeScale = 1;
        }
        dispose();
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }

    private void exitGame(EventContext context)
    {
        // Camera depth and timeScale are restored before dispose and the BackMenu dispatch, so the
        // menu's listeners start unpaused.
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        Time.timeScale = 1;
        dispose();
        EventManager.GetInstance.DispatchEvent("BackMenu", null);
    }
}
