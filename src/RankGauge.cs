/*
 * Shows the player's rank icon and progress through the current rank as a fill gauge and two
 * numbers. Init draws the stored exp, and OnUpdateView animates the gauge up to a new total,
 * stepping through each rank threshold it passes. The gauge is hidden during the countdown and
 * shown again on the result screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HyperCasual;
using UniRx;
public class RankGauge : SingletonMonoBehaviour<RankGauge>
{
    [SerializeField] private Image rankIcon;
    [SerializeField] private Image gauge;
    [SerializeField] private Text nowExpText;
    [SerializeField] private Text requreExpText;

    private int rank;
    private float currentExp;

    void Start()
    {
        currentExp = (float)ScoreManager.Instance.Exp;
        Init();

        StateManager.CountDown.OnStart
            .Subscribe(_ =>
            {
                this.gameObject.SetActive(false);
            });
        StateManager.Result.OnStart
            .Subscribe(_ =>
            {
                this.gameObject.SetActive(true);
            });
    }

    private void Init()
    {
        rank = ScoreManager.Instance.Rank;
        // totalRequireExp holds cumulative thresholds. With thresholds 100 and 250, rank 1 and 175
        // exp, the gauge shows 75 of 150 and fills half.
        int req = ScoreManager.totalRequireExp[rank];

        int prevReq = rank - 1 >= 0 ? ScoreManager.totalRequireExp[rank - 1] : 0;
        int nowExp = (int)currentExp - prevReq;
        float amount = (float)nowExp / (float)(req - prevReq);

        nowExpText.text = nowExp.ToString();
        requreExpText.text = (req - prevReq).ToString();
        gauge.fillAmount = amount;

        rankIcon.sprite = RankIcons.Instance.GetImageFromIdx(rank);
    }

    public void OnUpdateView(int next)
    {
        StartCoroutine(UpdateGauge(next));
    }

    private IEnumerator UpdateGauge(int nextExp)
    {
        int req = ScoreManager.totalRequireExp[rank];
        int prevReq = rank - 1 >= 0 ? ScoreManager.totalRequireExp[rank - 1] : 0;

        while (currentExp < nextExp)
        {

            // Each second adds 0.4 of the current rank's span, so crossing one full rank takes 2.5
            // seconds at any rank.
            currentExp += Time.deltaTime * (req - prevReq) * 0.4f;

            if (currentExp >= req)
            {
                rank++;
                req = ScoreManager.totalRequireExp[rank];
                prevReq = ScoreManager.totalRequireExp[rank - 1];
            }

            var exp = (int)currentExp;
            var p = (int)prevReq;

            nowExpText.text = (exp - p).ToString();
            requreExpText.text = (req - prevReq).ToString();

            float amount = (currentExp - (float)prevReq) / (req - prevReq);
            gauge.fillAmount = amount;

            rankIcon.sprite = RankIcons.Instance.GetImageFromIdx(rank);

            yield return null;
        }

        // Snaps to the exact target, since the last frame's step can overshoot it.
        currentExp = nextExp;

    }
}
