/*
 * Builds the diamond HUD once the "Diamond" component loads, then keeps it in step with
 * SaveDataManager through EventManager events: the count label, plus magnet and sprint prop icons
 * whose radial fill follows timer events. On opening it may offer a PropUI for a random unowned
 * skin or a prop, depending on the saved level and ad flags, and handles the outcome through the
 * Save*_succeed and Save*_fail events. BackMenu tears this down by disposing the view, removing
 * the listeners, clearing the prop and skin flags and restoring Time.timeScale to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class DiamondUI : BaseSprite
{
    private PropUI PropUI;
    /// <summary>
    /// Only starts the asynchronous load; everything that touches mainView waits for uiComplete.
    /// </summary>
    public DiamondUI()
    {
        Debug.Log("DiamondUI");
        createUIAsync("Main", "Diamond", uiComplete, false, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        // Reloads the count from PlayerPrefs (default 0) so the label starts from the saved value,
        // not whatever the singleton held.
        SaveDataManager.Instance.DiamondNum = PlayerPrefs.GetInt("SaveDiamondNum", 0);
        mainView.GetChild("n5").text = SaveDataManager.Instance.DiamondNum.ToString();
        UpdateProp();
        EventManager.GetInstance.AddEventListener("DiamondText", DiamondText);
        OpenVideo();
        EventManager.GetInstance.AddEventListener("SaveAssimilate_succeed", SaveAssimilate_succeed);
        EventManager.GetInstance.AddEventListener("SaveAssimilate_fail", SaveAssimilate_fail);
        EventManager.GetInstance.AddEventListener("SaveSprint_succeed", SaveSprint_succeed);
        EventManager.GetInstance.AddEventListener("SaveSprint_fail", SaveSprint_fail);
        EventManager.GetInstance.AddEventListener("SaveSkin_succeed", SaveSkin_succeed);
        EventManager.GetInstance.AddEventListener("SaveSkin_fail", SaveSkin_fail);
        EventManager.GetInstance.AddEventListener("SetSaveMoney", SetSaveMoney);
        // n8 loads the level number typed into n7; n9 grants 200 diamonds.
        mainView.GetChild("n8").asCom.onClick.Add(seeneIn);
        mainView.GetChild("n9").asCom.onClick.Add(seeneIn1);
    }

    private void seeneIn()
    {
        Debug.Log(mainView.GetChild("n7").text);
        if (mainView.GetChild("n7").text != "")
        {
            // Level is written and then read back, so the loaded scene is "Level" plus the parsed
            // text, e.g. "7" loads "Level7"; int.Parse throws on non-numeric text.
            PlayerPrefs.SetInt("Level", int.Parse(mainView.GetChild("n7").text));
            int level = PlayerPrefs.GetInt("Level", 1);
            SceneManager.LoadScene("Level" + level);
        }
    }
    private void seeneIn1()
    {
        Debug.Log("增加金币");
        // Saves and applies the same +200, e.g. 50 becomes 250, then dispatches DiamondText so the
        // label refreshes.
        PlayerPrefs.SetInt("SaveDiamondNum", SaveDataManager.Instance.DiamondNum + 200);
        SaveDataManager.Instance.DiamondNum = SaveDataManager.Instance.DiamondNum + 200;
        EventManager.GetInstance.DispatchEvent("DiamondText", null);
    }
    private void SetSaveMoney(object obj)
    {
        mainView.GetChild("n5").text = SaveDataManager.Instance.DiamondNum.ToString();
    }

    /// <summary>
    /// Shows each prop icon only while its SaveDataManager flag is set, resets its fill to full and
    /// subscribes to that prop's timer event; it runs again after each successful offer, and every
    /// call with a flag set adds that listener again.
    /// </summary>
    void UpdateProp()
    {
        if (SaveDataManager.Instance.DiamondUIMagnet)
        {
            mainView.GetChild("n1").visible = true;
            mainView.GetChild("n1").asCom.GetChild("n10").asImage.fillAmount = 1f;
            EventManager.GetInstance.AddEventListener("DiamondUITime", DiamondUIMagnet);
        }
        else
        {
            mainView.GetChild("n1").visible = false;
        }
        if (SaveDataManager.Instance.DiamoondUISprint)
        {
            mainView.GetChild("n2").visible = true;
            mainView.GetChild("n2").asCom.GetChild("n19").asImage.fillAmount = 1f;
            EventManager.GetInstance.AddEventListener("DiamondUISprint", DiamondUISprint);
        }
        else
        {
            mainView.GetChild("n2").visible = false;
        }
    }
    private void SaveAssimilate_succeed(object obj)
    {
        Debug.Log("吸取钻石播放成功");
        SaveDataManager.Instance.DiamondUIMagnet = true;
        UpdateProp();
    }
    private void SaveSprint_succeed(object obj)
    {
        SaveDataManager.Instance.DiamoondUISprint = true;
        Debug.Log("冲刺播放成功");
        UpdateProp();
    }

    private void SaveSkin_succeed(object obj)
    {
        Debug.Log("皮肤购买成功");
        // Passes the skin picked in OpenVideo, kept in DialogSkin, to SetSaveDataIndex, then
        // dispatches SetSaveModel.
        SaveDataManager.Instance.SetSaveDataIndex(SaveDataManager.Instance.DialogSkin);
        EventManager.GetInstance.DispatchEvent("SetSaveModel", null);
    }
    private void SaveSkin_fail(object obj)
    {
        Debug.Log("皮肤购买失败");
    }

    private void SaveAssimilate_fail(object obj)
    {
        Debug.Log("吸取钻石播放失败");
        SaveDataManager.Instance.DiamondUIMagnet = false;
    }

    private void SaveSprint_fail(object obj)
    {
        SaveDataManager.Instance.DiamoondUISprint = false;
        Debug.Log("冲刺播放失败");
    }

    /// <summary>
    /// Runs only when the saved Level has reached Startlevel. It collects every Prop entry whose
    /// slot in the '&amp;'-separated SkinData is "0"; if any exist, level becomes 2 and
    /// Random.Range(0, 2) takes the skin branch about half the time, otherwise Random.Range(0, 1)
    /// always gives 0 and the prop branch is taken.
    /// </summary>
    private void OpenVideo()
    {
        SaveDataManager.Instance.Startlevel = PlayerPrefs.GetInt("SaveStartlevel", SaveDataManager.Instance.Startlevel);
        Debug.Log(SaveDataManager.Instance.Startlevel + "打开弹出广告" + PlayerPrefs.GetInt("Level"));
        if (PlayerPrefs.GetInt("Level") >= SaveDataManager.Instance.Startlevel)
        {
            int level = 1;
            List<int> num = new List<int>();
            string[] SaveAllSkin = SaveDataManager.Instance.SkinData.Split('&');
            for (int index = 0; index < SaveDataManager.Instance.Prop.Length; index++)
            {
                if (SaveAllSkin[SaveDataManager.Instance.Prop[index]] == "0")
                {
                    num.Add(SaveDataManager.Instance.Prop[index]);
                    level = 2;
                }
            }
            if (Random.Range(0, level) == 1)
            {
                // If the ad flag for the chosen branch is off, no offer is shown at all.
                if (!UIManager.Save_skin)
                {
                    Debug.Log("随机到皮肤，视频没有准备好");
                    return;
                }
                int index = Random.Range(0, num.Count);
                // The skin offer passes 3 as the second argument and records the skin for
                // SaveSkin_succeed.
                PropUI = new PropUI(num[index], 3);
                SaveDataManager.Instance.DialogSkin = num[index];
            }
            else
            {
                if (!UIManager.Save_dj_mfzs)
                {
                    Debug.Log("随机到道具，视频没有准备好");
                    return;
                }
                // Yields 0 or 1, since the int upper bound is exclusive.
                int renge = Random.Range(0, 2);
                PropUI = new PropUI(0, renge);
            }
        }
    }
    private void DiamondText(object value)
    {
        mainView.GetChild("n5").text = SaveDataManager.Instance.DiamondNum.ToString();
    }


    /// <summary>
    /// The payload "false" hides the icon; otherwise the integer payload becomes fill = value *
    /// (100 / TimeDiamondUIFloat) / 100, e.g. TimeDiamondUIFloat 10 and value 4 give 0.4.
    /// </summary>
    private void DiamondUIMagnet(object data)
    {
        if (data.ToString() == "false")
        {
            mainView.GetChild("n1").visible = false;
            return;
        }
        float TimeDiamondUI = (100f / SaveDataManager.Instance.TimeDiamondUIFloat);
        mainView.GetChild("n1").asCom.GetChild("n10").asImage.fillAmount = (int.Parse(data.ToString()) * TimeDiamondUI / 100f);
    }
    private void DiamondUISprint(object data)
    {
        if (data.ToString() == "false")
        {
            mainView.GetChild("n2").visible = false;
            return;
        }
        // Same scaling with TimeSprint, e.g. TimeSprint 5 and value 5 give a full 1.0.
        float TimeSprtint = (100f / (SaveDataManager.Instance.TimeSprint));
        mainView.GetChild("n2").asCom.GetChild("n19").asImage.fillAmount = (int.Parse(data.ToString()) * TimeSprtint / 100f);
    }

    private void BackMenu(object obj)
    {
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("SaveAssimilate_succeed", SaveAssimilate_succeed);
        EventManager.GetInstance.RemoveEventListener("SaveAssimilate_fail", SaveAssimilate_fail);
        EventManager.GetInstance.RemoveEventListener("SaveSprint_succeed", SaveSprint_succeed);
        EventManager.GetInstance.RemoveEventListener("SaveSprint_fail", SaveSprint_fail);
        EventManager.GetInstance.RemoveEventListener("SaveSkin_succeed", SaveSkin_succeed);
        EventManager.GetInstance.RemoveEventListener("SaveSkin_fail", SaveSkin_fail);
        EventManager.GetInstance.RemoveEventListener("SetSaveMoney", SetSaveMoney);
        EventManager.GetInstance.RemoveEventListener("DiamondText", DiamondText);
        EventManager.GetInstance.RemoveEventListener("DiamondUITime", DiamondUIMagnet);
        EventManager.GetInstance.RemoveEventListener("DiamondUISprint", DiamondUISprint);
        // With these flags cleared, a later UpdateProp hides both icons.
        SaveDataManager.Instance.DiamondUIMagnet = false;
        SaveDataManager.Instance.DiamoondUISprint = false;
        SaveDataManager.Instance.SaveIsSkin = false;
        Debug.Log("BackMenu)))))))))))))))");
        // Undoes any pause left behind, such as the one ExitUI2 applies while shown.
        Time.timeScale = 1;
    }
}
