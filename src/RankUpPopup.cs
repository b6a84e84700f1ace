/*
 * Shows a rank-up animation when the player returns to the title. ScoreManager's rank updates only
 * store the new rank. The next Title start opens the popup, animates from the previous rank
 * through each rank in between to the new one, and clears the stored rank. Closing shrinks the
 * popup toward the rank gauge while the backdrop fades, then hides both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HyperCasual;
using UnityEngine.UI;
using UniRx;

public class RankUpPopup : SingletonMonoBehaviour<RankUpPopup>
{
    [SerializeField] private CanvasGroup BlindForRankUpView;
    [SerializeField] private Image RankIconOfRankUp;
    public GameObject bang;
    private int rankUpFlag;

    private void OnEnable()
    {
        bang.SetActive(false);
    }

    private void Start()
    {
        gameObject.SetActive(false);
        BlindForRankUpView.gameObject.SetActive(false);

        StateManager.Title.OnStart.Subscribe(_ =>
        {
            // A stored value of 0 means nothing is pending, so the popup opens once per recorded
            // rank-up.
            if (rankUpFlag > 0)
            {
                gameObject.SetActive(true);
                StartCoroutine(RankUpAnimation(rankUpFlag));
                rankUpFlag = 0;
            }
        });

        ScoreManager.Instance.OnUpdateRank.Subscribe(SetRankUpView);
        rankUpFlag = 0;
    }

    public void SetRankUpView(int nextRank)
    {
        rankUpFlag = nextRank;
    }

    private IEnumerator RankUpAnimation(int nextRank)
    {
        int leftDistance = 2;
        int prevRank = ScoreManager.Instance.prevRank;
        BlindForRankUpView.gameObject.SetActive(true);
        BlindForRankUpView.alpha = 0;
        BlindForRankUpView.DOFade(1, 0.5f);
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.transform.DOScale(1, 0.6f).SetEase(Ease.OutBack);
        this.transform.position = this.transform.parent.position;
        RankIconOfRankUp.sprite = RankIcons.Instance.GetImageFromIdx(prevRank);

        yield return new WaitForSeconds(0.5f);

        //ランクアップの画像に移行し、元の位置に戻る
        Vector3 iconDefPos = RankIconOfRankUp.transform.position;
        RankIconOfRankUp.transform.DOMoveX(-leftDistance, 0.25f).SetRelative().SetEase(Ease.InExpo);
        yield return new WaitForSeconds(0.5f);
        // Each rank between the old and new one slides past: going from rank 2 to rank 5, ranks 3
        // and 4 pass by before 5 appears.
        for (int i = 1; i < nextRank - prevRank; i++)
        {
            // Slides get faster with each rank, from 0.29 s for the first to a floor of 0.1 s from
            // the eighth on, while steps stay 0.32 s apart.
            float moveTime = Mathf.Max(0.32f - 0.03f * i, 0.1f);
            RankIconOfRankUp.sprite = RankIcons.Instance.GetImageFromIdx(i + prevRank);
            // Jumping 4 units right and then sliding 4 units left carries each icon from 2 units
            // right of its rest spot to 2 units left of it.
            RankIconOfRankUp.transform.position += Vector3.right * leftDistance * 2;
            RankIconOfRankUp.transform.DOMoveX(-leftDistance * 2, moveTime).SetRelative();
            yield return new WaitForSeconds(0.32f);
        }
        yield return new WaitForSeconds(0.2f);
        RankIconOfRankUp.sprite = RankIcons.Instance.GetImageFromIdx(nextRank);
        RankIconOfRankUp.transform.position = iconDefPos;
        RankIconOfRankUp.transform.localScale = Vector3.zero;
        RankIconOfRankUp.transform.DOScale(1, 1f).SetEase(Ease.OutBounce);
        bang.SetActive(true);
    }

    public void OnClickCloseRankUp()
    {
        Debug.Log("关闭提示");
        transform.DOScale(0.2f, 0.5f).SetEase(Ease.InBack);
        transform.DOMove(RankGauge.Instance.transform.position, 0.5f).SetEase(Ease.InQuint);
        BlindForRankUpView.DOFade(0, 0.5f).OnComplete(() =>
        {
            Debug.Log("关闭提示界面");
            BlindForRankUpView.gameObject.SetActive(false);
            gameObject.SetActive(false);
        });
    }
}
