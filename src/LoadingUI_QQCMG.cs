/*
 * Loading screen that, once its UI is built, loads the level scene chosen from the saved level
 * number.
 */
using System;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingUI_QQCMG : BaseSprite
{
    string NextSceneToload = "Menu";
    float timetoload=1f;
    UIManager_QQCMG uiManager;
    public LoadingUI_QQCMG()
    {
        Debug.Log("LoadingUI_QQCMG");
        createUIAsync("MainView_QQCMG", "LoadingUI", uiComplete);
    }

    void uiComplete(System.Object _data)
    {
        judgeLevel();
    }

    /// <summary>
    /// Above level 148 a scene from 30 to Const.totalLevel - 1 is picked at random, since
    /// Random.Range excludes its upper int bound, while curLevel keeps the real level. At or below
    /// Const.totalLevel the scene named after the level is loaded, so an unset level loads scene
    /// "0".
    /// </summary>
    void judgeLevel()
    {
        int level = PlayerPrefs.GetInt("LevelQQCMG");
        if (level > 148)//随机加载
        {
            int randomNum = UnityEngine.Random.Range(30, Const.totalLevel);
            string levelS = randomNum.ToString();
            GameManager_QQCMG.curLevel = level;
            Debug.Log("kkkkkkkkkkkkkkGameManager_QQCMG.curLevel" + GameManager_QQCMG.curLevel);
            Debug.Log("kkkkkkkkkkkkkklevelS" + levelS);
            SceneManager.LoadScene(levelS);
        }
        if (level <= Const.totalLevel)//顺序加载
        {
            string levelS = level.ToString();
            GameManager_QQCMG.curLevel = level;
            SceneManager.LoadScene(levelS);
        }

        if (PrefabManager_QQCMG._Instance.isTestLevel)//测试关卡代码
        {
            level = PrefabManager_QQCMG._Instance.testLevel;
        }
    }
}
