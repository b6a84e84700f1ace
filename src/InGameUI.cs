/*
 * Drives the in-match overlay: it shows at CountDown and hides on Title, LosePlayer and Success,
 * attaches a name tag to every participant and a direction guide to every enemy, animates a popup
 * when the player kills someone and shows the per-game kill count. Tags and guides are
 * instantiated once in Start, sized from PlayerNum, and rebound to the current enemies at each
 * CountDown. Two named events switch the canvas render mode while an exit dialog is shown.
 */
using System.Collections.Generic;
using HyperCasual;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class InGameUI : SingletonMonoBehaviour<InGameUI>
{

    [SerializeField] private NameAnchor nameAnchorPrefab;
    [SerializeField] private DirectionGuide directionGuidePrefab;
    [SerializeField] private BallHolderController player;
    [SerializeField] private Camera Camera;
    [SerializeField] private Text scaleUpText;
    [SerializeField] private Text killCountText;

    private List<NameAnchor> enemyNameList = new List<NameAnchor>();
    private Vector3 scaleupTextDefPos;
    private List<DirectionGuide> dirGuideList = new List<DirectionGuide>();

    void closeUI(object _data)
    {
        gameObject.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
    }

    void showUI(object _data)
    {
        gameObject.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
    }

    /// <summary>
    /// Removes the listeners added in Start with the same methods, so later events do not reach
    /// this canvas.
    /// </summary>
    void OnDestroy(){
        EventManager.GetInstance.RemoveEventListener("ShowExit2", closeUI);
        EventManager.GetInstance.RemoveEventListener("CloseExit2", showUI);
    }

    void Start()
    {
        EventManager.GetInstance.AddEventListener("ShowExit2", closeUI);
        EventManager.GetInstance.AddEventListener("CloseExit2", showUI);

        gameObject.SetActive(false);
        scaleupTextDefPos = scaleUpText.transform.position;
        StateManager.Title.OnStart.Subscribe(_ => { gameObject.SetActive(false); });
        StateManager.CountDown.OnStart.Subscribe(_ => { gameObject.SetActive(true); });

        // Anchor 0 follows the player and anchor i the i-th enemy, while guide i-1 belongs to that
        // enemy with a random colour; this needs at most PlayerNum-1 enemies in ActiveEnemies.
        StateManager.CountDown.OnStart.DelayFrame(1).Subscribe(_ =>
        {
            var i = 0;
            enemyNameList[i].Camera = Camera;
            enemyNameList[i++].SetPlayer(player);
            foreach (var machine in GameRuleController.Instance.ActiveEnemies)
            {
                enemyNameList[i].SetPlayer(machine);
                dirGuideList[i - 1].Init(machine, UnityEngine.Random.ColorHSV());
                i++;
            }
        });

        StateManager.CountDown.OnFixedUpdate
            .Subscribe(_ =>
            {
                foreach (var guide in dirGuideList)
                {
                    guide.UpdatePosition();
                }
            });

        StateManager.Game.OnFixedUpdate
            .Subscribe(_ =>
            {
                foreach (var guide in dirGuideList)
                {
                    guide.UpdatePosition();
                }
            });
        StateManager.LosePlayer.OnStart.Subscribe(_ => gameObject.SetActive(false));
        StateManager.Success.OnStart.Subscribe(_ => gameObject.SetActive(false));

        // One name anchor per participant and one guide per enemy, e.g. 4 anchors and 3 guides
        // when PlayerNum is 4.
        for (int i = 0; i < GameRuleController.Instance.PlayerNum; i++)
        {
            var nameAnchor = Instantiate(nameAnchorPrefab, transform);
            nameAnchor.Camera = Camera;
            enemyNameList.Add(nameAnchor);
        }

        for (int i = 0; i < GameRuleController.Instance.PlayerNum-1; i++)
        {
            var DirGuide = Instantiate(directionGuidePrefab, transform);
            DirGuide.camera = Camera;
            dirGuideList.Add(DirGuide);
        }

        player.OnKillPlayer += (int count) =>
        {
            // Resetting first restarts the popup from its base position when kills come in
            // quickly.
            scaleUpText.transform.position = scaleupTextDefPos;
            scaleUpText.gameObject.SetActive(true);
            // The text shows count plus one, so a count of 2 displays +3; it rises 30 units in 0.2
            // s, then hides after a further second.
            scaleUpText.text = $"+{count + 1}";
            scaleUpText.transform.DOMoveY(scaleupTextDefPos.y + 30, 0.2f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                DOVirtual.DelayedCall(1f, () =>
                {
                    scaleUpText.transform.position = scaleupTextDefPos;
                    scaleUpText.gameObject.SetActive(false);
                });
            });
        };

        SingletonMonoBehaviour<ScoreManager>.Instance.OnUpdateKillPerOneGame.Subscribe(count =>
        {
            killCountText.text = $"击杀:{count}";
        });
    }
}
