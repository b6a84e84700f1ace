/*
 * Keeps a persistent mask in step with the FairyGUI popups. InitGiftUI shows the mask and creates
 * a GiftUI, and the mask hides again on CloseFGUI, which GiftUI.closeSelf dispatches. The setPanel
 * event also shows or hides the mask while this component is enabled. DontDestroyOnLoad keeps the
 * object and its listeners alive across scene loads.
 */
using BELMEZA;
using BELMEZA.UI.Dialog;
using DG.Tweening;
using FairyGUI;
using HyperCasual;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面广告管理
/// </summary>
public class UIManager_RollBall : MonoBehaviour
{
    public static List<string> adArr = new List<string>();

    private GiftUI giftUI;
    public GameObject mask;
    private void Start()
    {
        mask.SetActive(false);
        DontDestroyOnLoad(gameObject);
        GRoot.inst.SetContentScaleFactor(800, 1600, UIContentScaler.ScreenMatchMode.MatchHeight);
        // Registered once in Start and never removed, unlike setPanel, which follows OnEnable and
        // OnDisable.
        EventManager.GetInstance.AddEventListener("CloseFGUI", closeFGUI);
    }

    private void closeFGUI(object _data)
    {
        mask.SetActive(false);
    }

    public void InitGiftUI()
    {
        mask.SetActive(true);
        GRoot.inst.SetContentScaleFactor(800, 1600, UIContentScaler.ScreenMatchMode.MatchHeight);
        // Each call creates a new GiftUI and replaces the stored reference, so SetRollActive
        // closes only the latest one.
        giftUI = new GiftUI();
    }

    public void SetRollActive() {
        if (giftUI != null) {
            // closeSelf dispatches CloseFGUI, which already hides the mask; the next line repeats
            // that directly.
            giftUI.closeSelf();
            mask.SetActive(false);
        }
    }

    private void OnEnable()
    {
        Debug.Log("注册事件");
        EventManager.GetInstance.AddEventListener("setPanel", setPanel);
    }

    private void OnDisable()
    {
        Debug.Log("移除事件");
        EventManager.GetInstance.RemoveEventListener("setPanel", setPanel);
    }

    private void setPanel(object Is)
    {
        Debug.Log(Is.ToString() + ">>>>>>>>>>>>SettleLayer");
        if (mask)
        {
            // Compares the payload's string form, so either the string "1" or the integer 1 hides
            // the mask, and any other value shows it.
            if (Is.ToString() == "1")
            {
                Debug.Log("setPanel+1111111111111111111111");
                mask.SetActive(false);
            }
            else
            {
                Debug.Log("setPanel+22222222222222222222222");
                mask.SetActive(true);
            }
        }
    }
    
}
