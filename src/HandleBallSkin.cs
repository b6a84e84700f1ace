/*
 * Swaps the scene's ball for the selected skin. Init fills a list of model names, then runs
 * HideBall before LoadNewBall. HideBall records the old ball's position and destroys it.
 * LoadNewBall spawns the skin prefab at the saved index, names it Ball, adds BallMove and places
 * it at the recorded position.
 */
using System.Collections.Generic;
using UnityEngine;

public class HandleBallSkin : MonoBehaviour {
    private Vector3 ballPos;
    private List<string> skinModel = new List<string>();
    public void Init() {
        InitSkinModel();
        HideBall();
        LoadNewBall();
    }
    void InitSkinModel() {
        skinModel.Add("BallDefault");
        skinModel.Add("zuqiu");
        skinModel.Add("lanqiu");
        skinModel.Add("wangqiu");
        skinModel.Add("zhuoqiu");
        skinModel.Add("ji");
        skinModel.Add("yueliang");
        skinModel.Add("muxing");
        skinModel.Add("yang");
        skinModel.Add("lu");
        skinModel.Add("shuixing");
        skinModel.Add("xiong");

    }

    public void HideBall() {
        GameObject ball = GameObject.Find(GameManager_QQCMG.skinName);
        ballPos = ball.transform.position;
        Destroy(ball);
    }

    public void LoadNewBall() {
        // Uses index 0 when nothing is saved, and also updates GameManager_QQCMG.itemClick for
        // other scripts.
        GameManager_QQCMG.itemClick = PlayerPrefs.GetInt("SkinItemClickQQCMG", 0);
        GameObject ball = Instantiate(PrefabManager_QQCMG._Instance.ballSkinModel[GameManager_QQCMG.itemClick]) as GameObject;
        GameManager_QQCMG.skinName = "Ball";
        ball.name = GameManager_QQCMG.skinName;
        ball.AddComponent<BallMove>();
        ball.transform.position = ballPos;
        // Skins 5, 6, 7, 8, 10, 11 and 14 are turned 270 degrees about x and set isLoadBall, which
        // is never cleared here.
        if (GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11 || GameManager_QQCMG.itemClick == 14) {
            ball.transform.localEulerAngles = new Vector3(270f, 0, 0);
            GameManager_QQCMG.isLoadBall = true;
        }
    }

}
