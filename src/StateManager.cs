/*
 * Runs the game flow as a state machine of static State objects; each state owns Start, End,
 * Update and FixedUpdate subjects that other components subscribe to. Awake declares the allowed
 * transitions with the overloaded > and < operators and sets Init as the current state. Start
 * drives the automatic moves: Init to Title after two frames, CountDown to Game after three
 * seconds, LosePlayer to Result after one second, and Back straight on to Title. A shift that is
 * not in the current state's allowed set does nothing. An allowed shift fires End on the old
 * state, swaps current, then fires Start on the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UniRx;
using HyperCasual;

/// <summary>
/// ゲームの状態をステートマシンで管理しています
/// </summary>
/// <remarks>
/// このシステムを使えば簡単ゲームの状態を管理することも実装することもできます
/// 他システムはUniRxを使っているためSubscribeで追加実装してください
/// </remarks>
public class StateManager : SingletonMonoBehaviour<StateManager>
{
    public static readonly State Init = new State("Init");          // モデルやネットの初期化：Canvas非表示
    public static readonly State Title = new State("Title");        // タイトル：ミニゲーム紹介・スキンUI・設定へのボタン
    public static readonly State SkinUI = new State("Skin");        // スキン
    public static readonly State SettingUI = new State("Skin");     // 設定
    public static readonly State Matching = new State("Matching");  // マッチング：Unity touchへのロード画面
    public static readonly State CountDown = new State("CountDown");// ゲーム開始前のウェイト
    public static readonly State Game = new State("Game");          // ゲーム
    public static readonly State LosePlayer = new State("Lose");    // プレイヤー敗退
    public static readonly State Success = new State("Success");    // 優勝
    public static readonly State Result = new State("Result");      // リザルト：結果
    public static readonly State RouletteUI = new State("Roulette");// ルーレットゲット
    public static readonly State Back = new State("Back");          // リザルトからタイトルへの移行処理
    
    /// <summary>
    /// Static so that State.ShiftTo can read and replace it directly; it stays null until Awake
    /// runs.
    /// </summary>
    private static State current;

    private void Awake()
    {
        // The non-short-circuit | evaluates every > and < in the chain, so each transition is
        // registered even after one returns true. Title < SkinUI reads as SkinUI > Title, which
        // allows the way back.
        bool isError = false;
        // Achievements are set up here in Awake, before Start records the login, so their
        // Init.OnEnd checks are subscribed before Init can end.
        SingletonMonoBehaviour<SnowballAchievement>.Instance.SetAchievement();  // 実績取得条件設定
        Application.targetFrameRate = 60;                                       // フレーム数固定

        // 遷移条件
        isError |= (Init > Title
                    | Title > SkinUI | Title < SkinUI | Title > SettingUI | Title < SettingUI
                    | Title > Matching | Matching > CountDown | CountDown > Game
                    | Game > LosePlayer | Game > Success | LosePlayer > Result | Success > Result
                    | Result > RouletteUI | Result > Back | RouletteUI > Back);
        isError |= (Back > Title);

        current = Init; // 初期状態遷移
    }

    private void Start()
    {
        // ログイン日数を記録（ログイン実績はInit終了時に判定）
        SettingsObject<HyperCasual.User.UserDataManager>.Instance.Login();

        // タイトルへ移動
        Observable.TimerFrame(2)
            .Subscribe(_ => ShiftTo(Title));

        // カウントダウン後にゲーム開始
        CountDown.OnStart
            .Delay(System.TimeSpan.FromSeconds(3))
            .Subscribe(_ => ShiftTo(Game));

        // 敗北したらリザルト
        LosePlayer.OnStart
            .Delay(System.TimeSpan.FromSeconds(1))
            .Subscribe(_ => ShiftTo(Result));

        // Back only passes through: on entry it moves on to Title at once, which Back > Title
        // permits.
        Back.OnStart
            .Subscribe(_ => ShiftTo(Title));
    }

    private void Update()
    {
        current.Update();
    }

    private void FixedUpdate()
    {
        current.FixedUdate();
    }

    /// <summary>
    /// Shifts to Title after the given number of seconds; the shift happens only if the state that
    /// is current at that moment allows Title.
    /// </summary>
    private IEnumerator Timer(float sec)
    {
        yield return new WaitForSeconds(sec);
        ShiftTo(Title);
    }

    public void ShiftTo(State next)
    {
        current.ShiftTo(next);
    }

    public bool NowStateIs(State dest)
    {
        return current == dest;
    }

    /// <summary>
    /// Swaps every subject for a fresh one, which drops all existing subscriptions; the allowed
    /// transitions and the current state stay as they are.
    /// </summary>
    public void Dispose()
    {
        Init.Dispose();
        Title.Dispose();
        SkinUI.Dispose();
        SettingUI.Dispose();
        Matching.Dispose();
        CountDown.Dispose();
        Game.Dispose();
        LosePlayer.Dispose();
        Success.Dispose();
        Result.Dispose();
        RouletteUI.Dispose();
        Back.Dispose();
    }

    public class State
    {
        private Subject<Unit> StartSubject = new Subject<Unit>();
        private Subject<Unit> EndSubject = new Subject<Unit>();
        private Subject<Unit> UpdateSubject = new Subject<Unit>();
        private Subject<Unit> FixedUpdateSubject = new Subject<Unit>();
        private HashSet<State> nextStates = new HashSet<State>();

        public State(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public IObservable<Unit> OnStart
        {
            get { return StartSubject; }
        }
        public IObservable<Unit> OnEnd
        {
            get { return EndSubject; }
        }
        public IObservable<Unit> OnUpdate
        {
            get { return UpdateSubject; }
        }
        public IObservable<Unit> OnFixedUpdate
        {
            get { return FixedUpdateSubject; }
        }

        public static bool operator >(State current, State next)
        {
            // HashSet.Add returns false when the pair is already present, so > returns true only
            // for a duplicate registration.
            return !current.nextStates.Add(next);
        }
        public static bool operator <(State next, State prev)
        {
            return prev > next;
        }
        private bool CanShiftTo(State next)
        {
            return this.nextStates.Contains(next);
        }
        public void ShiftTo(State next)
        {
            if (!CanShiftTo(next)) return;
            // End is raised on StateManager.current rather than on this, and the two are the same
            // when called through StateManager.ShiftTo. Because current is swapped between End and
            // Start, OnEnd handlers still see the old state in NowStateIs and OnStart handlers see
            // the new one.
            StateManager.current.EndSubject.OnNext(Unit.Default);
            StateManager.current = next;
            next.StartSubject.OnNext(Unit.Default);
        }
        public void Update()
        {
            UpdateSubject.OnNext(Unit.Default);
        }
        public void FixedUdate()
        {
            FixedUpdateSubject.OnNext(Unit.Default);
        }

        public void Dispose()
        {
            StartSubject.Dispose(); StartSubject = new Subject<Unit>();
            EndSubject.Dispose(); EndSubject = new Subject<Unit>();
            UpdateSubject.Dispose(); UpdateSubject = new Subject<Unit>();
            FixedUpdateSubject.Dispose(); FixedUpdateSubject = new Subject<Unit>();
        }
    }
}
