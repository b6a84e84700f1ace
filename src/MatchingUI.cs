/*
 * Plays the matchmaking screen: one slot per participant is built in Start, filled with the player
 * and the enemies two frames after Matching starts, and then revealed one by one before the state
 * moves to CountDown. When the matching UI is disabled in settings, Matching goes straight to
 * CountDown instead. The screen hides itself when Matching ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HyperCasual;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MatchingUI : MonoBehaviour
{

    [SerializeField] BallHolderController Player;
    [SerializeField] Transform matchingPlayersBase;
    [SerializeField] Transform matchingPlayerObj;
    [SerializeField] Transform joinedPlayerNameBase;
    [SerializeField] Text joinedPlayerNameText;
    List<Transform> matchingPlayerUIs = new List<Transform>();
    List<Text> joinedPlayerNames = new List<Text>();
    int joinedIndex;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("bbbbbbbbbbbbbbbbbbbbbb");
        gameObject.SetActive(false);
        // Passes PlayerNum, so there is a slot and a join line for the player and for each enemy.
        InitUI(GameRuleController.Instance.PlayerNum);
        StateManager.Matching.OnStart.Subscribe(_ =>
        {
            if (!SettingManager.Instance.EnableMatchingUI)
            {
                StateManager.Instance.ShiftTo(StateManager.CountDown);
                gameObject.SetActive(false);
                return;
            }

            joinedIndex = 0;
            gameObject.SetActive(true);
        });
        // By this frame the Matching start handlers, including the one that creates enemies, have
        // run; the setting is checked again because the first handler may already have skipped
        // ahead.
        StateManager.Matching.OnStart.DelayFrame(2).Subscribe(_ =>
        {
            if (!SettingManager.Instance.EnableMatchingUI)
                return;

            AddEnemy(Player, isPlayer: true);
            foreach (var enemy in GameRuleController.Instance.ActiveEnemies)
            {
                AddEnemy(enemy);
            }

            StartCoroutine(StartMatchingAnimation());
        });

        StateManager.Matching.OnEnd.Subscribe(_ => gameObject.SetActive(false));
    }

    private void InitUI(int enemyNum)
    {
        for (int i = 0; i < enemyNum; i++)
        {
            var playerObj = Instantiate(matchingPlayerObj, matchingPlayersBase);
            var joinedPlayerNameObj = Instantiate(joinedPlayerNameText, joinedPlayerNameBase);
            playerObj.gameObject.SetActive(false);
            joinedPlayerNameObj.gameObject.SetActive(false);
            matchingPlayerUIs.Add(playerObj);

            joinedPlayerNames.Add(joinedPlayerNameObj);
        }
    }

    private void AddEnemy(BallHolderController enemy, bool isPlayer = false)
    {
        // Slots fill in call order, so the player takes slot 0; joinedIndex is reset at each
        // Matching start.
        var contentTransform = matchingPlayerUIs[joinedIndex];

        contentTransform.GetComponentInChildren<Image>().sprite = RankIcons.Instance.GetImageFromIdx(enemy.Rank);
        // The controller object itself is moved into the slot and shown; GameRuleController
        // reparents enemies again when CountDown starts.
        enemy.transform.SetParent(contentTransform.transform, false);
        enemy.transform.localPosition = new Vector3(0, 60, -50);
        enemy.transform.localRotation = isPlayer
            ? Quaternion.Euler(10, 150, -5)
            : Quaternion.Euler(10, -150, 5);
        enemy.transform.localScale = Vector3.one * 40;

        enemy.gameObject.SetActive(true);
        // The slot is collapsed and its join line hidden until StartMatchingAnimation reveals
        // them.
        contentTransform.localScale = new Vector3(1, 0.001f, 0.4f);
        joinedPlayerNames[joinedIndex].text = $"{enemy.PlayerName} 进入房间";
        joinedPlayerNames[joinedIndex].gameObject.SetActive(false);
        joinedIndex++;
    }

    private IEnumerator StartMatchingAnimation()
    {
        yield return new WaitForEndOfFrame();
        matchingPlayerUIs[0].localScale = new Vector3(1, 0.001f, 0.4f);
        matchingPlayerUIs[0].DOScaleY(1, 0.2f).SetEase(Ease.OutBack);
        matchingPlayerUIs[0].gameObject.SetActive(true);
        joinedPlayerNames[0].gameObject.SetActive(true);
        for (int i = 1; i < matchingPlayerUIs.Count; i++)
        {
            // Squaring biases the wait toward short gaps: it lies between 0.01 and 1.41 s, and a
            // roll of 0.5 gives 0.25 * 1.4 + 0.01 = 0.36 s.
            float rand = Random.value;
            rand *= rand;
            yield return new WaitForSeconds(rand * 1.4f + 0.01f);
            matchingPlayerUIs[i].localScale = new Vector3(1, 0.001f, 0.4f);
            matchingPlayerUIs[i].DOScaleY(1, 0.2f).SetEase(Ease.OutBack);
            matchingPlayerUIs[i].gameObject.SetActive(true);
            joinedPlayerNames[i].gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(1.3f);
        StateManager.Instance.ShiftTo(StateManager.CountDown);
    }
}
