/*
 * Runs the end-of-match results screen. Start builds one ranking row per player, then hooks into
 * StateManager's Result state. One frame after that state starts, the panel picks its layout,
 * fills the header, exp and kill texts, and starts the button and star animations. When the state
 * ends, the panel hides and every row is reset. Rows fill from the bottom up as ScoreManager
 * reports each player name, and the local player's row is marked on the way. The reward handlers
 * raise the exp, set watchReward so Continue skips the interstitial, and replay the star flight to
 * RankGauge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

using HyperCasual;

public class ResultUI : HyperCasual.SingletonMonoBehaviour<ResultUI>
{
    [SerializeField] private BallHolderController player;
    [SerializeField] private GameObject UIforTop;
    [SerializeField] private GameObject UIforUnder2;
    [SerializeField] Transform orderListBase;
    [SerializeField] Order orderItemPrefab;
    [SerializeField] Image OrderHeaderBase;
    [SerializeField] Text OrderHeaderText;
    [SerializeField] Text ExpText;
    [SerializeField] Text KillCount;
    [SerializeField] Text PlayerKillerName;
    [SerializeField] Sprite HeaderImageTop3;
    [SerializeField] Sprite HeaderImageUnder4;
    [SerializeField] StarAnimation ExpStarPrefab;
    [SerializeField] Button RewardRouletteButton;
    [SerializeField] Button ContinueButton;
    [SerializeField] Transform RouletteButotnIcon;
    [SerializeField] Color[] orderColor;
	[SerializeField] private GameObject YuanS;

	List<Order> orders = new List<Order>();

    Order playersElement;
    /// <summary>
    /// Index of the row filled most recently. It starts at PlayerNum and is decremented before each
    /// fill, so with 8 players the first reported name lands in orders[7], shown as rank 8.
    /// </summary>
    int confirmedTopOrder;
    /// <summary>
    /// Set once an exp reward has been granted; OnClickContinueButton then returns without the
    /// interstitial.
    /// </summary>
    bool watchReward = false;
    /// <summary>
    /// True only when the setting is on and the player did not finish first (playerOrder 2 or
    /// worse).
    /// </summary>
    private bool isKillCamMode => SingletonMonoBehaviour<SettingManager>.Instance.EnableKillCameraResult && SingletonMonoBehaviour<ScoreManager>.Instance.playerOrder >= 2;

    void Start()
    {
        gameObject.SetActive(false);
        confirmedTopOrder = SingletonMonoBehaviour<GameRuleController>.Instance.PlayerNum;
        RewardRouletteButton.gameObject.SetActive(false);
        ContinueButton.gameObject.SetActive(false);

        // The one-frame delay lets the rest of the Result state setup run first, so playerOrder
        // and currentExp are read afterwards.
        StateManager.Result.OnStart.DelayFrame(1).Subscribe(_ => {
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxx");
            bool killCamMode = isKillCamMode;
            UIforTop.SetActive(!killCamMode);
            UIforUnder2.SetActive(killCamMode);                        
            SetHeaderImage();
            gameObject.SetActive(true);
            StartCoroutine(ShowButtonAnimation());
            StartCoroutine(CollectingStarsAnimation());
            ExpText.text = string.Format("+{0}", SingletonMonoBehaviour<ScoreManager>.Instance.currentExp);
            KillCount.text = string.Format("击杀 : {0}", SingletonMonoBehaviour<ScoreManager>.Instance.KillPerOneGame);
            PlayerKillerName.text = player.lastBlowPlayer == null ? string.Empty : string.Format("{0} 击杀了你", player.lastBlowPlayer.PlayerName);
        });

        StateManager.Result.OnEnd.Subscribe(_ => {
            watchReward = false;
            gameObject.SetActive(false);
            RewardRouletteButton.gameObject.SetActive(false);
            ContinueButton.gameObject.SetActive(false);
            // Restores the countdown so the next match fills rows from the bottom again.
            confirmedTopOrder = SingletonMonoBehaviour<GameRuleController>.Instance.PlayerNum;
            foreach(var order in orders){
                order.Reset();
            }
        });

        // Each reported player takes the next row up. When the name matches the local player, that
        // row becomes playersElement, which gives the start point of the star flight.
        SingletonMonoBehaviour<ScoreManager>.Instance.OnAddPlayerName += (player) => {
            SetComfirmedOrderData(player);
            if(player.PlayerName == this.player.PlayerName){
                playersElement = orders[confirmedTopOrder];
                playersElement.SetIsPlayer();
            }
        };

        for(int i = 0; i < SingletonMonoBehaviour<GameRuleController>.Instance.PlayerNum; i++){
            var order = Instantiate(orderItemPrefab, orderListBase);
            orders.Add(order);
            // Ranks 1 to 3 get their own colours; rank 4 and lower share orderColor[3], so the
            // array needs at least four entries.
            order.SetOrder(i + 1, orderColor[Mathf.Min(i, 3)]);
        }

        RewardRouletteButton.onClick.AddListener(() => {
                // The empty second callback means a failed ad leaves the player on the results
                // screen.
                SingletonMonoBehaviour<AdController>.Instance.ShowRewardBeforeSpineRoulette(() => {
                    SingletonMonoBehaviour<StateManager>.Instance.ShiftTo(StateManager.RouletteUI);
                }, () => {});
        });

        StateManager.Result.OnUpdate.Subscribe(_ => {
            // Spins the roulette icon at 180 degrees per second while the Result state is
            // updating.
            RouletteButotnIcon.Rotate(0,0,180 * Time.deltaTime);
        });

		foreach(var order in orders){
			order.Reset();
		}
	}
	public void openGift(){		
        GameObject.Find("ADManager").GetComponent<UIManager_RollBall>().InitGiftUI();
        ADManager.Instance.CloseAd("yuans");
    }
    
    /// <summary>
    /// Staggers the two buttons: the roulette button scales after 1.7 s, and the continue button
    /// grows from a flat scale 0.6 s later and is activated here.
    /// </summary>
    IEnumerator ShowButtonAnimation()
    {
        yield return new WaitForSeconds(1.7f);
        RewardRouletteButton.transform.localScale = new Vector3(1,1,1);
        RewardRouletteButton.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        yield return new WaitForSeconds(0.6f);
        ContinueButton.transform.localScale = new Vector3(1, 0.001f,1);
        ContinueButton.transform.DOScale(Vector3.one, 0.4f);
        ContinueButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reveals the reward roulette button, which Start and the Result end handler keep hidden.
    /// </summary>
    public void SetGold(){
        Debug.Log("广告准备好了，显示双倍按钮");
        RewardRouletteButton.gameObject.SetActive(true);
    }
    /// <summary>
    /// Decrementing first means the value after the call is the index of the row just written. If
    /// more names arrive than there are rows, the index goes negative and the row update is
    /// skipped.
    /// </summary>
    void SetComfirmedOrderData(BallHolderController player){
        confirmedTopOrder--;
        if(confirmedTopOrder < 0){
            return;
        } 
        var order = orders[confirmedTopOrder];
        order.SetName(player.PlayerName);
        order.SetIcon(player.Rank);
        // The shown exp uses the 1-based rank, which is the row index plus one.
        var exp = ScoreManager.CalcExp(player.killCount, confirmedTopOrder + 1);
        order.SetExp(exp);
    }

    void SetHeaderImage(){
        var order = SingletonMonoBehaviour<ScoreManager>.Instance.playerOrder;
        OrderHeaderText.text = NumToOrderText(order);
        // Rank to colour index: rank 1 gives 0, and rank 6 is clamped to 3.
        OrderHeaderBase.color = orderColor[Mathf.Clamp(order - 1, 0, 3)];
        OrderHeaderBase.sprite = order >= 4 ? HeaderImageUnder4 : HeaderImageTop3;
		// Rank 4 or worse uses the lower header sprite and opens the fail ads plus the YuanS
		// object. Better ranks open the win ad only.
		if (order >= 4) {
			Debug.Log("失败");
			ADManager.Instance.OpenAd("level_fail");
			ADManager.Instance.IsAdReady("rotary_mfzs");
			SkinDaManager.getInst.IsLeftCount = true;
			ADManager.Instance.NativeADAdapter("yuans",584, 333, 30, 296, 640, 1136);
			if (YuanS) {
				YuanS.gameObject.SetActive(true);
			}

		}
		else {
			Debug.Log("胜利");
			ADManager.Instance.OpenAd("level_win");
			ADManager.Instance.IsAdReady("rotary_mfzs");
			SkinDaManager.getInst.IsLeftCount = true;
		}
    }
	/// <summary>
	/// Runs each time the panel is deactivated, for example at Result end, and hides YuanS and
	/// closes the "yuans" ad opened for low ranks.
	/// </summary>
	private void OnDisable() {
		Debug.Log("关闭原生广告");
		if (YuanS) {
			YuanS.gameObject.SetActive(false);
		}
		ADManager.Instance.CloseAd("yuans");
		

	}
	void backToTitle(){
        SingletonMonoBehaviour<StateManager>.Instance.ShiftTo(StateManager.Back);
    }

    /// <summary>
    /// Flies one star after 0.6 s, then (currentExp − 1) more, capped at 30, one per frame. For
    /// example, currentExp 5 gives five stars in all, and 50 gives 31. Only the first star's
    /// completion refreshes RankGauge, using the total Exp.
    /// </summary>
    IEnumerator CollectingStarsAnimation(){
        yield return new WaitForSeconds(0.6f);
        var star = Instantiate(ExpStarPrefab, transform);
        star.gameObject.SetActive(true);

        // In the full-list layout the start point is the player's row star position offset by the
        // list base's local position.
        var pos = isKillCamMode ? ExpText.transform.localPosition : playersElement.StarPos + orderListBase.localPosition;
        var goal = RankGauge.Instance.transform.localPosition;
        int num = Mathf.Clamp(SingletonMonoBehaviour<ScoreManager>.Instance.currentExp - 1, 0, 30);

        star.PlayLocal(pos, goal);
        star.OnComplete += () => {
            RankGauge.Instance.OnUpdateView(SingletonMonoBehaviour<ScoreManager>.Instance.Exp);
        };
        StartCoroutine(AddExternalStar(num, pos, goal));
    }

    /// <summary>
    /// Spawns one star per frame along the same path until count reaches zero; a count of 0 spawns
    /// none.
    /// </summary>
    IEnumerator AddExternalStar(int count, Vector3 start, Vector3 goal){
        while(count > 0){
            var star = Instantiate(ExpStarPrefab, transform);
            star.gameObject.SetActive(true);


            star.PlayLocal(start, goal);
            --count;
            yield return null;
        }
    }

    /// <summary>
    /// Ranks 1 to 9 map to fixed labels; any other value is formatted as "{n}th", so 10 gives
    /// "10th".
    /// </summary>
    public static string NumToOrderText(int order){
        switch(order){
            case 1   : return "第一名";
            case 2   : return "第二名";
            case 3   : return "第三名";
            case 4   : return "第四名";
            case 5   : return "第五名";
            case 6   : return "第六名";
            case 7   : return "第七名";
            case 8   : return "第八名";
            case 9   : return "第九名";
            default : return string.Format("{0}th", order);
        }
    }


    /// <summary>
    /// Once a reward was taken, it leaves at once; otherwise the interstitial runs first and
    /// backToTitle is its callback.
    /// </summary>
    public void OnClickContinueButton(){
        if(watchReward){
            backToTitle();
            return;
        }
        SingletonMonoBehaviour<AdController>.Instance.ShowIntersticialWhenGameEnd(() => backToTitle());
    }

    public void OnClickDoubleExpButton(){
        ADManager.Instance.OpenAd("home_mfzs");
    }

    public void Doublegoldcoins(){
        watchReward = true;
        // The label shows twice currentExp while AddExp receives one currentExp; for example, 10
        // gives "+20exp" and AddExp(10).
        ExpText.text = string.Format("+{0}exp", SingletonMonoBehaviour<ScoreManager>.Instance.currentExp * 2);
        SingletonMonoBehaviour<ScoreManager>.Instance.AddExp(SingletonMonoBehaviour<ScoreManager>.Instance.currentExp);
        StartCoroutine(CollectingStarsAnimation());
        // Hides the roulette button so the reward cannot be taken a second time from this screen.
        RewardRouletteButton.gameObject.SetActive(false);
    }

    public void Fivegoldcoins(){
        watchReward = true;
        // Same pattern at five times: currentExp 10 shows "+50exp" and passes 40 to AddExp.
        ExpText.text = string.Format("+{0}exp", SingletonMonoBehaviour<ScoreManager>.Instance.currentExp * 5);
        SingletonMonoBehaviour<ScoreManager>.Instance.AddExp(SingletonMonoBehaviour<ScoreManager>.Instance.currentExp * 4);
        StartCoroutine(CollectingStarsAnimation());
        RewardRouletteButton.gameObject.SetActive(false);
    }

    public void SetGiftButton (bool value){
        RewardRouletteButton.gameObject.SetActive(value);
    }
}
