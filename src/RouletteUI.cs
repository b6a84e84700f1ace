/*
 * Runs the reward roulette shown in the RouletteUI state. Start works out each reward's starting
 * fraction of the wheel, then builds one wedge and one partition line per reward. A spin draws a
 * random value, picks the wedge it falls in, and tweens the wheel to a point inside that wedge
 * over two phases. When the spin finishes, the reward's UnityEvent fires and the result panel and
 * buttons appear. Re-spinning needs a rewarded ad, and End leaves the state through
 * StateManager.Back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using System.Linq;

using HyperCasual;

public class RouletteUI : MonoBehaviour
{
    [System.Serializable]
    public class RewardData {
        public float probability;
        public string text;
        public string subText;
        public Sprite icon;
        public Color baseColor;
        public Color textColor;
        public RoulettePart PartBasePrefab;
        public UnityEvent action;

        /// <summary>
        /// Sum of all earlier rewards' probabilities, filled in at Start. For probabilities 0.5,
        /// 0.3 and 0.2 it becomes 0, 0.5 and 0.8.
        /// </summary>
        [System.NonSerialized] public float accumulationProb;
    }

    [SerializeField] BallHolderController player;
    [SerializeField] Button StartSpinButton;
    [SerializeField] Button ReSpinButton;
    [SerializeField] Button EndButton;
    [SerializeField] Transform rouletteRotaterBase;
    [SerializeField] Image roulettePartitionPrefab;
    [SerializeField] Transform RewardViewBase;
    [SerializeField] Transform RewardViewLight;
    [SerializeField] Image RewardViewIcon;
    [SerializeField] Text RewardViewName;
    [SerializeField] UnityAction test;
    [SerializeField] RewardData[] rewards;

    Coroutine buttonAnimationCoroutine;

    void Start()
    {
        gameObject.SetActive(false);
        
        StateManager.RouletteUI.OnStart.Subscribe(_ => {
            gameObject.SetActive(true);
            EndButton.gameObject.SetActive(false);
            ReSpinButton.gameObject.SetActive(false);
            StartSpinButton.gameObject.SetActive(false);
            RewardViewBase.gameObject.SetActive(false);
            StartCoroutine(ShowStartButtonAnimation());
        });

        StateManager.RouletteUI.OnEnd.Subscribe(_ => {
            gameObject.SetActive(false);
        });

        StateManager.RouletteUI.OnFixedUpdate.Subscribe(_ => {
            RewardViewLight.Rotate(0, 0, 100 * Time.deltaTime);
        });

        StartSpinButton.onClick.AddListener(() => {
            StartSpinRoulette();
        });

        EndButton.onClick.AddListener(() => {
            SingletonMonoBehaviour<StateManager>.Instance.ShiftTo(StateManager.Back);
        });

        ReSpinButton.onClick.AddListener(() => {
            SingletonMonoBehaviour<AdController>.Instance.ShowRewardBeforeSpineRoulette(() => {
                StartSpinRoulette();
            }, () => {});

        });

        // This has to run before the wedges are built, because RoulettePart.Set and the partition
        // rotation both read accumulationProb.
        var accumulationProb = 0f;
        for(int i = 0; i < rewards.Length; i++){
            rewards[i].accumulationProb = accumulationProb;
            accumulationProb += rewards[i].probability;
        }

        foreach(var reward in rewards){
            var part = Instantiate(reward.PartBasePrefab, rouletteRotaterBase);
            part.gameObject.SetActive(true);
            part.Set(reward);
        }

        foreach(var reward in rewards){
            var partition = Instantiate(roulettePartitionPrefab, rouletteRotaterBase);
            partition.gameObject.SetActive(true);
            // Each line sits at its wedge's start angle, so it marks the boundary with the
            // previous wedge.
            partition.transform.localRotation = Quaternion.Euler(0, 0, -reward.accumulationProb * 360);
        }
    }

    void StartSpinRoulette(){
        // Stops a result-panel animation still pending from an earlier spin, so its buttons cannot
        // pop up during the new spin.
        if(buttonAnimationCoroutine != null)
            StopCoroutine(buttonAnimationCoroutine);
        
        ReSpinButton.gameObject.SetActive(false);
        EndButton.gameObject.SetActive(false);
        RewardViewBase.gameObject.SetActive(false);
        StartSpinButton.transform.DOLocalMoveY(-600, 0.8f).SetRelative().SetEase(Ease.InBack).OnComplete(() => {
            StartSpinButton.gameObject.SetActive(false);
            // Restores the button's position after the 600-unit slide, so the next reveal starts
            // from where it was.
            StartSpinButton.transform.localPosition += Vector3.up * 600;
        });
        SpinRoulette();
    }

    void SpinRoulette(){
        var probability = Random.value;
        // Picks the first reward whose end fraction reaches the draw; with 0.5/0.3/0.2, a draw of
        // 0.65 selects the second. If the probabilities sum to less than the draw, rewards[0] is
        // used.
        var reward = rewards.FirstOrDefault(r => r.accumulationProb + r.probability >= probability) ?? rewards[0];
        var goalBaseAngle = reward.accumulationProb * 360;
        var maxGoalAngle = reward.probability * 360;
        // Random.Range over ints yields 12 to 17 full turns. The landing point lies between 10%
        // and 90% of the wedge's sweep, which keeps it off the partition lines.
        var goalAngle = Random.Range(12, 18) * 360 + Mathf.Lerp(goalBaseAngle, goalBaseAngle + maxGoalAngle, Random.value * 0.8f + 0.1f);
        
        var angle = rouletteRotaterBase.localRotation.eulerAngles.z;
        // Phase one accelerates to 40% of the goal in 1.4 s. The shared angle variable lets phase
        // two, delayed by the same 1.4 s, continue from where phase one stopped and ease out over
        // 7 s.
        DOTween.To(() => angle, n => {
            angle = n;
            rouletteRotaterBase.localRotation = Quaternion.Euler(0, 0, n);
        }, goalAngle * 0.4f, 1.4f).SetEase(Ease.InQuad);
        DOTween.To(() => angle, n => {
            angle = n;
            rouletteRotaterBase.localRotation = Quaternion.Euler(0, 0, n);
        }, goalAngle, 7).SetEase(Ease.OutExpo).SetDelay(1.4f).OnComplete(() => {
            // The handle is kept so StartSpinRoulette can stop this coroutine on a re-spin.
            buttonAnimationCoroutine = StartCoroutine(ShowButtonAnimation(reward));
            reward.action.Invoke();
        });
    }

    IEnumerator ShowStartButtonAnimation(){
        yield return new WaitForSeconds(0.4f);
        StartSpinButton.gameObject.SetActive(true);
        // Drops the button 80 units and tweens it back up by 80, so it ends at its original spot.
        StartSpinButton.transform.localPosition -= Vector3.up * 80;
        StartSpinButton.transform.DOLocalMoveY(80, 0.8f).SetRelative().SetEase(Ease.OutBack);
    }

    IEnumerator ShowButtonAnimation(RewardData reward)
    {
        RewardViewIcon.sprite = reward.icon;   
        RewardViewIcon.gameObject.SetActive(false);
        // The space is added only when subText is non-empty; for example, "x2" and "EXP" give "x2
        // EXP".
        RewardViewName.text = reward.subText + (!string.IsNullOrEmpty(reward.subText) ? " " : string.Empty) + reward.text;
        RewardViewBase.gameObject.SetActive(true);

        RewardViewBase.localScale = Vector3.zero;
        RewardViewBase.DOScale(1f, 0.7f).SetEase(Ease.OutBack);
        RewardViewIcon.gameObject.SetActive(true);
        // The icon's scale-up waits 0.45 s, so it pops after the panel has started growing.
        RewardViewIcon.transform.DOScale(1f, 0.7f).SetEase(Ease.OutBack).SetDelay(0.45f);

        yield return new WaitForSeconds(2.2f);

        ReSpinButton.transform.localScale = Vector3.zero;
        ReSpinButton.transform.DOScale(Vector3.one, 0.4f);
        ReSpinButton.gameObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        EndButton.transform.localScale = Vector3.zero;
        EndButton.transform.DOScale(Vector3.one, 0.4f);
        EndButton.gameObject.SetActive(true);
        // Clearing the handle marks the sequence as done, so a later spin has nothing left to
        // stop.
        buttonAnimationCoroutine = null;
    }
    
    public void RewardOfAddLife(){
        
    }
    
    /// <summary>
    /// Meant to be wired to a RewardData action. It hands the multiplier to ScoreManager.AddExtExp
    /// and then redraws RankGauge from the total Exp.
    /// </summary>
    public void RewardOfAddExp(float mul){
        Debug.Log("nimwn");
        SingletonMonoBehaviour<ScoreManager>.Instance.AddExtExp(mul);
        RankGauge.Instance.OnUpdateView(SingletonMonoBehaviour<ScoreManager>.Instance.Exp);
        Debug.Log("roulette add exp : " + SingletonMonoBehaviour<ScoreManager>.Instance.currentExp + "x" + mul);
    }
}
