/*
 * Tracks one player's match score and lifetime progress, driven by game state events. Awake loads
 * saved totals from the DefaultKVS store and builds cumulative rank thresholds. Start then
 * subscribes to the countdown, game, lose, success, result and back states. Each match therefore
 * resets its per-game counters, tracks kills and the largest ball, and records elimination order.
 * At the result, kills and placing become experience and rank before saving. The reactive
 * properties double as observables for UI, and the ranking list fills as players die or win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HyperCasual.Storages;
using HyperCasual.StageSystem;
using UniRx;

using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class ScoreManager : HyperCasual.SingletonMonoBehaviour<ScoreManager>
{
    /// <summary>
    /// The local player; when it is unassigned, Start subscribes to nothing, so no score is
    /// tracked.
    /// </summary>
    [SerializeField] BallHolderController player;


    /// <summary>
    /// Storage keys in the DefaultKVS store; changing a string orphans progress already saved under
    /// the old one.
    /// </summary>
    static class Keys
    {
        public static string exp = "Exp";
        public static string rank = "Rank";
        public static string bestOrder = "BestOrder";
        public static string topCount = "orderCount";
        public static string totalKill = "totalKillCount";
        public static string ballSizeRate = "ballSizeRate";
        public static string vip = "vip";
    }
    float GameStartTime;
    /// <summary>
    /// The player's life count at game start; its difference from the current count is reported as
    /// lives used on success.
    /// </summary>
    int LifeSaverCount;

    ReactiveProperty<int> RPkillPerOneGame = new ReactiveProperty<int>();
    ReactiveProperty<int> RPTotalKillCount = new ReactiveProperty<int>();
    ReactiveProperty<float> RPMaxSnowballSizeRate = new ReactiveProperty<float>();

    ReactiveProperty<int> RPExp = new ReactiveProperty<int>();
    ReactiveProperty<int> RPRank = new ReactiveProperty<int>();
    ReactiveProperty<int> RPTopCount = new ReactiveProperty<int>();

    /// <summary>
    /// Players in the order they were added, as they are eliminated or declared winner, with no
    /// duplicates; its count just before a death gives the dying player's placing.
    /// </summary>
    List<BallHolderController> ranking = new List<BallHolderController>();
    ReactiveProperty<int> Vip = new ReactiveProperty<int>();

    /// <summary>
    /// Indexed directly by placing, so entries 0 and 1 both give 100; any order of 9 or more gives
    /// 1.
    /// </summary>
    static readonly int[] expByOrder = { 100, 100, 50, 30, 20, 15, 10, 5, 3 };
    public static readonly int[] requireExp = new int[] {
        10,
        50,
        80,
        120,
        170,
        250,
        300,
        500,
        600,
        500,
        600,
        800,
        1000,
        1200,
        1400,
        1500,
        1600,
        1700,
        3000,
        4000,
        8000,
        99999999,
    };
    public static readonly string[] RankNames = new string[]{
        "Bronze",
        "Silver",
        "Gold",
        "Diamond",
        "Expert",
        "Master",
        "Legend"
    };
    /// <summary>
    /// Running sums of requireExp built in Awake: 10, 60, 140, 260 and so on, so entry r is the
    /// total experience needed to leave rank r.
    /// </summary>
    public static int[] totalRequireExp;

    KeyValueStore store;

    StageScoreManager stageScoreManager;

    public int Exp { get => RPExp.Value; }
    public int Rank { get => RPRank.Value; }
    public int isVip { get => Vip.Value; }

    public int prevRank { get; private set; }
    public int KillPerOneGame { get => RPkillPerOneGame.Value; }
    public float MaxSnowballSizeRate { get => RPMaxSnowballSizeRate.Value; }
    public int playerOrder { get; private set; }
    public int BestOrder { get; private set; }
    public int TopCount { get => RPTopCount.Value; }
    public int TotalKillCount { get => RPTotalKillCount.Value; }
    public int PlayCount
    {
        // Play count of stage 0, or 0 when no score set exists.
        get => stageScoreManager.GetScoreSet(0)?.playCount ?? 0;
    }
    public int currentExp { get; private set; }
    public IEnumerable<BallHolderController> OrderOfName { get => ranking; }
    public IObservable<int> OnUpdateKillPerOneGame { get => RPkillPerOneGame; }
    public IObservable<int> OnUpdateTotalKill { get => RPTotalKillCount; }
    public IObservable<float> OnUpdateMaxSnowballSizeRate { get => RPMaxSnowballSizeRate; }
    public IObservable<int> OnUpdateExp { get => RPExp; }
    public IObservable<int> OnUpdateRank { get => RPRank; }
    public IObservable<int> OnUpdateTopCount { get => RPTopCount; }
    public event System.Action<BallHolderController> OnAddPlayerName;
    void Awake()
    {
        store = KeyValueStore.Get("DefaultKVS");

        Vip.Value = store.GetInt(Keys.vip);
        RPExp.Value = store.GetInt(Keys.exp);
        RPRank.Value = store.GetInt(Keys.rank);
        BestOrder = store.GetInt(Keys.bestOrder);
        RPTopCount.Value = store.GetInt(Keys.topCount);
        RPTotalKillCount.Value = store.GetInt(Keys.totalKill);
        RPMaxSnowballSizeRate.Value = store.GetFloat(Keys.ballSizeRate);
        stageScoreManager = StageScoreManager.Default;

        totalRequireExp = new int[requireExp.Length];
        int count = 0;
        for (int i = 0; i < requireExp.Length; i++)
        {
            count += requireExp[i];
            totalRequireExp[i] = count;
        }
    }
    void Start()
    {
        if (!player) return;


        StateManager.CountDown.OnStart.Subscribe(_ =>
        {
            ResetScoreOnStartGame();
        });
        StateManager.Game.OnStart.Subscribe(_ =>
        {
            // Stage 0 is the only stage id used here for start, fail and success.
            stageScoreManager.StartStage(0);

            GameStartTime = Time.unscaledTime;
            LifeSaverCount = player.LifeCount;
        });
        StateManager.Game.OnUpdate.Subscribe(_ =>
        {
            UpdateScore();
        });
        StateManager.LosePlayer.OnStart.Subscribe(_ =>
        {
            stageScoreManager.Fail(0);
        });
        StateManager.Success.OnStart.Subscribe(_ =>
        {
            stageScoreManager.Success(0, KillPerOneGame, LifeSaverCount - player.LifeCount);
            // Winning sets placing 1, whatever the death-based value was.
            playerOrder = 1;
        });
        StateManager.Result.OnStart.Subscribe(a =>
        {
            // Captured before AddExp so the rank before this match can be compared with the new
            // one.
            prevRank = Rank;

            currentExp = CalcExp(KillPerOneGame, playerOrder);
            AddExp(currentExp);
            if (playerOrder == 1)
            {
                RPTopCount.Value++;
            }
            SaveScore();
        });
        StateManager.Back.OnStart.Subscribe(_ =>
        {
            SaveScore();
        });
        GameRuleController.Instance.OnDeadPlayer += (player) =>
        {
            if (player == this.player)
                playerOrder = GameRuleController.Instance.PlayerNum - ranking.Count;
            AddPlayerToOrder(player);
        };
        GameRuleController.Instance.OnWonPlayer += (enemy) =>
        {
            AddPlayerToOrder(enemy);
        };

        player.OnKillPlayer += (_) =>
        {
            Debug.Log("fffffffffffffffffffff");
            RPkillPerOneGame.Value++;
            RPTotalKillCount.Value++;
        };

    }
    public void AddPlayerToOrder(BallHolderController player)
    {
        if (ranking.Contains(player))
        {
            return;
        }
        ranking.Add(player);
        OnAddPlayerName?.Invoke(player);
    }

    public int AddExtExp(float mul)
    {
        Debug.Log("xianjiazai");
        // Only the part above 1 is added: mul 3 adds currentExp times 2, while any mul below 2
        // leaves less than 1 and adds nothing.
        mul--;
        if (mul < 1) { return 0; }
        var value = (int)(currentExp * mul);
        AddExp(value);
        return value;
    }

    public static int ExpByOrder(int order)
    {
        if (order >= expByOrder.Length)
        {
            return 1;
        }
        return expByOrder[order];
    }

    /// <summary>
    /// Runs at countdown, so kills, largest ball and ranking start fresh each match while lifetime
    /// totals remain.
    /// </summary>
    void ResetScoreOnStartGame()
    {
        RPkillPerOneGame.Value = 0;
        RPMaxSnowballSizeRate.Value = 0;
        ranking.Clear();
        playerOrder = 0;
    }
    void UpdateScore()
    {
        //最大サイズの記録を更新
        var heldBall = player.heldBall;
        // Ball size relative to the player's height scale: size 2 at scale 4 records 0.5, and no
        // held ball counts as 0.
        var size = (heldBall != null ? heldBall.Size : 0) / player.transform.localScale.y;
        if (size > RPMaxSnowballSizeRate.Value)
        {
            RPMaxSnowballSizeRate.Value = size;
        }

    }

    public static int CalcExp(int killCount, int order)
    {
        // For example, 2 kills at order 3 gives 10 + 20 + 30 = 60.
        return 10 + killCount * 10 + ExpByOrder(order);
    }
    public void AddExp(int exp)
    {
        Debug.Log($"add exp : {Exp} -({exp})> {Exp + exp}");

        RPExp.Value += exp;

        int r = Rank;
        // Starts from the current rank and climbs while total experience meets the next threshold:
        // Exp 70 from rank 0 passes 10 and 60 and stops at 140, giving rank 2. Rank never
        // decreases here.
        while (Exp >= totalRequireExp[r])
        {
            r++;
        }
        RPRank.Value = r;
    }
    public void setVip()
    {
        Vip.Value = 1;
        SaveScore();
    }
    void SaveScore()
    {

        store.Set(Keys.exp, Exp);
        store.Set(Keys.rank, Rank);
        store.Set(Keys.vip, isVip);
        // The best placing is written when none is stored yet or BestOrder is larger than this
        // match's order; the BestOrder property is updated to match.
        if (playerOrder > 0 && (BestOrder == 0 || BestOrder > playerOrder))
        {
            BestOrder = playerOrder;
            store.Set(Keys.bestOrder, playerOrder);
        }
        store.Set(Keys.topCount, TopCount);
        store.Set(Keys.totalKill, TotalKillCount);
        // The per-match maximum is reset to 0 each countdown, so it replaces the stored record
        // only when it is larger.
        if (MaxSnowballSizeRate > store.GetFloat(Keys.ballSizeRate))
        {
            store.Set(Keys.ballSizeRate, MaxSnowballSizeRate);
        }
    }


    [ContextMenu("DeleteData")]
    public void DeleteData()
    {
        // Wipes every key in the DefaultKVS store; values already loaded into this instance stay
        // until the next Awake.
        KeyValueStore.Get("DefaultKVS").RemoveAll();
    }
}
