using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using console.cc;
using DW;
using LitJson;

/// <summary>
/// Main menu: builds the game list from the config string, handles the paid unlock panel, and
/// starts bundle scene loads for the chosen game.
/// </summary>
public class MainSceneSp : BaseSprite
{
    private string Id;
    private int IsPay;
    private string Platform;
    public int gameIndex;
    public string config;
    public MainSceneSp()
    {
        Application.targetFrameRate = 60;
        Id = AndroidManager.GetObjId();

        Debug.Log("当前id为" + Id);
        //实例化主界面
        Debug.Log(AndroidManager.GetSceneIndex() + "当前初始场景id");
        // Initial config is a comma-separated list of game numbers; SetEvent later prefers any
        // value saved in PlayerPrefs under "config".
        config = AndroidManager.GetSceneIndex();
        //读取本地是否支付的数据
        IsPay = PlayerPrefs.GetInt("IsPay", 0);
        createUIAsync("MainScene", "MainUI", uiComplete,false,"Sprite",true);
        // Design resolution 640x1136, matching the content scale set in MainSceneUI.
        PayManager.heng = 640;
        PayManager.shu = 1136;
        PayManager.isQQCMGScene = false;
        if (Application.platform == RuntimePlatform.Android)
        {
            
            Platform = "Android";
            Debug.Log("当前Android平台");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("当前IOS平台");
            Platform = "IOS";
        }
        else
        {
            // Any other platform, such as the editor, uses the Android bundle folder.
            Platform = "Android";
        }
    }
    private void uiComplete(object _data)
    {
        SetLanguages("Saveball");
        string[] arr = config.Split(',');
        // The list layout and the event setup run after a one-second delay, which gives the remote
        // config fetch time to write PlayerPrefs first.
        doOnce(1.0f, resetList);
        mainView.GetChild("list").asCom.RemoveChildren();
        Debug.Log(PayManager.getDefaultFeeInfo() + "支付 准备成功");
        // The unlock button is hidden once paid or when no fee info is available; its click
        // handler is still attached.
        if ( IsPay == 1 ||PayManager.getDefaultFeeInfo() == false)
        {
            mainView.GetChild("n21").visible = false;
        }
        mainView.GetChild("n21").onClick.Add(OpenPayUi);
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
        doOnce(1.0f, SetEvent);
        // Removes the scene object named "ADManager" on entering the menu.
        GameObject.Destroy(GameObject.Find("ADManager"));
        //将icon互推界面组件绑定到类上面
        IconPushManager.getInst().BindUI(mainView.GetChild("pushUI").asCom);
        // No remote config is fetched unless running on Android and the id is not the placeholder
        // text for an empty id.
        if (Application.platform == RuntimePlatform.Android && "获取为空项目id" != Id)
        {
            Debug.Log("获取后台id");
            WebManager.getInst().httpGet("https://api.paycenter.example/wxIconPush?appid=" + Id, resetConfig);
        }
        EventManager.GetInstance.AddEventListener("1Pay_success", SetButton);
    }

    private void OpenPayUi()
    {
        mainView.GetChild("n34").visible = true;
        mainView.GetChild("n22").visible = true;
        // Handlers are added on every open, so opening the panel again stacks duplicate Purchase
        // and CloseUi callbacks.
        mainView.GetChild("n30").onClick.Add(Purchase);
        mainView.GetChild("n33").onClick.Add(CloseUi);
    }
    private void Purchase()
    {
        AndroidManager.OrderPay(1);
        Debug.Log("点击购买按钮");
    }
    private void CloseUi()
    {
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
    }
    private void SetButton(object obj)
    {
        mainView.GetChild("n21").visible = false;
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
        // Unsubscribes after the first success, so later pay events no longer reach this menu.
        EventManager.GetInstance.RemoveEventListener("1Pay_success", SetButton);
    }
    private void SetEvent(object param)
    {
        config = PlayerPrefs.GetString("config", config);
        Debug.Log(config);
        string[] arr = config.Split(',');
        // A config with exactly one entry skips the menu and launches that game directly.
        Debug.Log(arr.Length + "vvvvvvvvvvvvvvvvvvvvvvvvvvvvv" + arr[0]);
        //显示任意一款游戏的界面
        if (arr.Length == 1)
        {
            Debug.Log("储存当前几个场景");
            PlayerPrefs.SetInt("SceneIndex", 1);
            SetSceeIndex(arr);
            PayManager.PlaqueAd = "level_fail";
            Debug.Log("单模式" + PayManager.PlaqueAd);
        }
        else
        {
            //显示游戏的列表
            PayManager.PlaqueAd = "game_fail";
            Debug.Log("多模式" + PayManager.PlaqueAd);
            PlayerPrefs.SetInt("SceneIndex", 0);
            //将可以显示的游戏储存起来
            for (int i = 0; i < arr.Length; i++)
            {
                mainView.GetChild("list").asList.AddItemFromPool();
                // Config numbers are 1-based while controller page c1 is 0-based: "3" selects page
                // 2, which goToGame maps to goJumpBall.
                mainView.GetChild("list").asCom.GetChildAt(i).asCom.GetController("c1").selectedIndex = int.Parse(arr[i])-1;
                mainView.GetChild("list").asCom.GetChildAt(i).onClick.Add(goGame);
            }

            mainView.visible = true;
            AndroidManager.FinishName("HJ");
        }
    }
    private void resetList(object param)
    {
        Debug.Log("互推数量为" + AndroidManager.GetIconCount());
        if (AndroidManager.GetIconCount() == 0)
        {
            // With no cross-promotion icons, the list grows 43 px into the space they would have
            // taken.
            mainView.GetChild("list").height += 43;
        }
    }
    /// <summary>
    /// Only stores the new config; it takes effect when SetEvent next reads PlayerPrefs.
    /// </summary>
    private void resetConfig(JsonData data)
    {
        //刷新配置，取得游戏列表
        if (((IDictionary)data).Contains("gameConfig"))
        {
            if (((IDictionary)data["gameConfig"]).Contains("config"))
            {
                // Appending "" turns the JsonData into a string of any type.
                config = data["gameConfig"]["config"] + "";
                Debug.Log(config);
                PlayerPrefs.SetString("config", config);
            }
        }
    }
    private void SetSceeIndex(string[] arr)
    {
        // Numbers are 1-based game ids; 6 and any unknown value do nothing, which leaves the menu
        // hidden.
        switch (int.Parse(arr[0]))
        {
            case 1:
                Debug.Log("守护球球");
                goSaveBall();
                break;
            case 2:
                Debug.Log("球球掉落");
                goFallBall();
                break;
            case 3:
                Debug.Log("高台跳球");
                goJumpBall();
                break;
            case 4:
                Debug.Log("滚雪球大作战");
                goRollBall();
                break;
            case 5:
                Debug.Log("砰砰打方块");
                goHitBall();
                break;
            case 7:
                Debug.Log("钢琴方块");
                GoPiano();
                break;
            case 8:
                Debug.Log("一球入洞");
                GoHoleBall();
                break;
            case 9:
                Debug.Log("球球穿迷宫");
                goQQCMG();
                break;
        }
    }
    private void goGame(EventContext context)
    {
        ADInstance.Instance.IsScene = true;
        // The page index identifies the game; page 5 only shows an ad and loads nothing.
        int index = (context.sender as GComponent).GetController("c1").selectedIndex;
        Debug.Log(index);
        switch (index)
        {
            case 0:goSaveBall();ADManager.Instance.OpenAd("game_in");break;
            case 1:goFallBall();ADManager.Instance.OpenAd("game_in"); break;
            case 2:goJumpBall();ADManager.Instance.OpenAd("game_in"); break;
            case 3:goRollBall(); ADManager.Instance.OpenAd("game_in"); break;
            case 4:goHitBall(); ADManager.Instance.OpenAd("game_in"); break;
            case 5:ADManager.Instance.OpenAd("game_in"); break;            
            case 6:GoPiano(); ADManager.Instance.OpenAd("game_in"); break;
            case 7:GoHoleBall(); ADManager.Instance.OpenAd("game_in"); break;
            case 8:goQQCMG(); ADManager.Instance.OpenAd("game_in");PayManager.isQQCMGScene = true;break;
        }
    }
    private void GoHoleBall()
    {
        Debug.Log("点击到了一球入洞");
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        // The payload is "bundle path%scene name"; MainSceneUI splits it on '%'.
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/HoleBallBundle/holeball.unity3d%Game/HoleBall/Scenes/Start");
        // All listeners are cleared right after dispatching, which also removes the LoadScene
        // listener, so a second selection cannot start another load.
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.StartLevel("yqrd");
        AndroidManager.FinishName("yqrd");
    }
    private void GoPiano()
    {
        Debug.Log("点击到了钢琴方块");
        ADManager.Instance.CloseAd("banner");
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/PianoGameBundle/pianogame.unity3d%ScenesManager");
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.StartLevel("gqfk");
        AndroidManager.FinishName("gqfk");
    }

    private void goRollBall()
    {
        gameIndex = 1;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/RollBallBundle/rollball.unity3d%Main");
        EventManager.GetInstance.RemoveAllEvent();
        AdEvent_RollBall.initEvent();
        AndroidManager.StartLevel("gxqdzz");
        AndroidManager.FinishName("gxqdzz");
    }

    private void goJumpBall()
    {
        gameIndex = 3;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        // No bundle path before '%', so the loader treats this as a scene already in the build.
        EventManager.GetInstance.DispatchEvent("LoadScene", "%Game/JumpBall/Scenes/MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        AdEvent_JumpBall.initEvent();
        AndroidManager.StartLevel("gttq");
        AndroidManager.FinishName("gttq");
    }

    private void goFallBall()
    {
        gameIndex = 2;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/"+Platform+"/FallBallBundle/fallball.unity3d%Menu");
        EventManager.GetInstance.RemoveAllEvent();
        Game.FallBall.Game.Scripts.AdEvent_FallBall.initEvent();
        AndroidManager.FinishName("qqdl");
        AndroidManager.StartLevel("qqdl");
    }
    private void goSaveBall()
    {
        Time.timeScale = 1;
        gameIndex = 0;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/SaveBallBundle/saveball.unity3d%StartScene");
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.StartLevel("shqq");
        AndroidManager.FinishName("shqq");
        SetLanguages("Saveball");
    }
    private void goHitBall()
    {
        gameIndex = 4;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/HitBallBundle/hitball.unity3d%MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        Game.HitBall.Scripts.AdEvent_HitBall.initEvent();
        AndroidManager.StartLevel("ppdfk");
        AndroidManager.FinishName("ppdfk");
    }
    private void goQQCMG()
    {
        gameIndex = 3;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0.0f;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/QQCMGBundle/qqcmg.unity3d%Menu");
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.StartLevel("qqcmg");
        AndroidManager.FinishName("qqcmg");
    }
    private void SetLanguages(string path)
    {
        string str = null;
        // The language flag picks between the CN and EN strings; the path argument is not used.
        if (!SetLanguage.Instance.Language == true)
        {
            str = Resources.Load("Language/CN/SaveBallCN").ToString();
        }
        else
        {
            str = Resources.Load("Language/EN/SaveBallEN").ToString();
        }
        FairyGUI.UIPackage.SetStringsSource(new FairyGUI.Utils.XML(str));
    }
    public void hide()
    {
        // Disposal is delayed by 0.25 s, which lets the final progress value show.
        doOnce(0.25f, onHide);
    }

    private void onHide(object param)
    {
        dispose();
    }


}
