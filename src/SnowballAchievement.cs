/*
 * Builds the game's achievement list and ties each achievement to the data it checks.
 * SetAchievement gets the score, the user data and the Character skin group from their singletons.
 * For each achievement it then makes it through the shared AchievementManager, keeps it in the
 * list and links it to the skin whose Name equals its id. It also subscribes the event that
 * re-checks it and registers a progress ratio, a progress text and a popup for when it is
 * achieved. Conditions, ratios and texts are lambdas, so they read the score and user data at the
 * moment they run, not at setup. Both the static Init and StateManager's Awake reach
 * SetAchievement through the singleton instance.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UniRx;
using HyperCasual;
using HyperCasual.User.AchievementSystem;
using HyperCasual.User;
using Achievement = HyperCasual.User.AchievementSystem.Achievement;
using AchievementManager = HyperCasual.User.AchievementSystem.AchievementManager;

/// <summary>
/// 実績一覧
/// </summary>
public class SnowballAchievement : SingletonMonoBehaviour<SnowballAchievement>
{
    /// <summary>
    /// Reassigned on every SetAchievement call; because it is static, every caller sees the manager
    /// from the latest call.
    /// </summary>
    public static AchievementManager achievementManager;
    /// <summary>
    /// Holds the achievements in the order they were made; each SetAchievement call appends a whole
    /// new set, since nothing clears the list first.
    /// </summary>
    List<Achievement> achievements = new List<Achievement>();

    /// <summary>
    /// Static entry that forwards to the singleton instance, so callers need no reference to the
    /// component.
    /// </summary>
    public static void Init()
    {
        SingletonMonoBehaviour<SnowballAchievement>.Instance.SetAchievement();
    }

    /// <summary>
    /// いくつか条件があります
    /// </summary>
    public void SetAchievement()
    {
        Debug.Log("233333333333333333333333333333333333333333222222222222222222222222222");
        // The manager is fetched before any achievement is made, and every MakeNewAchievement
        // below goes through it with the group "Default".
        achievementManager = AchievementManager.Get("__Default");
        ScoreManager score = SingletonMonoBehaviour<ScoreManager>.Instance;
        UserDataManager userData = SettingsObject<UserDataManager>.Instance;
        // Only the Character group is searched, so achievements can link only to skins in that
        // group.
        SkinGroup skins = SettingsObject<HyperCasual.User.SkinManager>.Instance.GetSkinGroup("Character");

        // Links an achievement to the skin whose Name equals the given id; List.Find yields null
        // when no skin has that name, and that null is passed on unchanged.
        System.Action<string, Achievement> record = (name, ac) => {
            Skin target = skins.Skins.Find(a => a.Name == name);
            SettingsObject<HyperCasual.User.SkinManager>.Instance.TryConnectAchievementAndSkin(target, ac);
        };
        
        //ログインしたのが次の日
        Achievement aLogin = achievementManager.MakeNewAchievement(
            "loginTommorow",
            "明天再来玩！",
            () => userData.GetTotalLoginDays() >= 2
            , "Default"
        );
        achievements.Add(aLogin);
        record("loginTommorow", aLogin);

        // Checked when Init ends, which StateManager triggers by shifting to Title two frames into
        // Start, after Login has already run there.
        StateManager.Init.OnEnd.Subscribe(_ => {
            aLogin.TryAchieving();
        });

        // Progress counts only the days after the first: one login day gives 0, two give 1 and
        // three give 2, with no clamp here.
        aLogin.RegisterRatioFunc(() => (userData.GetTotalLoginDays() - 1) / 1f);
        aLogin.RegisterRatioTextFunc(() => $"{userData.GetTotalLoginDays() - 1}/1");
        // Every achievement opens the same popup through the ActivePopup singleton and passes
        // itself in when it is achieved.
        aLogin.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //7日連続ログイン
        Achievement aLoginC7 = achievementManager.MakeNewAchievement(
            "loginContinue7",
            "连续玩7天",
            () => userData.GetContinuousLoginDays() >= 7
            , "Default"
        );
        achievements.Add(aLoginC7);
        record("loginContinue7", aLoginC7);

        StateManager.Init.OnEnd.Subscribe(_ => {
            aLoginC7.TryAchieving();
        });

        // Seven consecutive days gives 1; for example, 3 days shows 3/7, a ratio of about 0.43.
        aLoginC7.RegisterRatioFunc(() => userData.GetContinuousLoginDays() / 7f);
        aLoginC7.RegisterRatioTextFunc(() => $"{userData.GetContinuousLoginDays()}/7");
        aLoginC7.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //１位になる
        Achievement aChamp = achievementManager.MakeNewAchievement(
            "champion",
            "成为第一名！",
            () => score.playerOrder == 1
            , "Default"
        );
        achievements.Add(aChamp);
        record("champion", aChamp);

        // Checked two frames after Success starts rather than in the same frame, so every handler
        // subscribed directly to Success.OnStart has already run when playerOrder is read.
        StateManager.Success.OnStart.DelayFrame(2).Subscribe(_ => {
            aChamp.TryAchieving();
        });

        // A BestOrder of 0 is treated as no result and gives 0 instead of dividing by zero.
        // Otherwise the ratio is the reciprocal: a best place of 4 gives 0.25 and first place
        // gives 1.
        aChamp.RegisterRatioFunc(() => score.BestOrder > 0 ? 1f / score.BestOrder : 0f);
        aChamp.RegisterRatioTextFunc(() => $"次数 {score.BestOrder}");
        aChamp.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //１位50回
        Achievement aChampx50 = achievementManager.MakeNewAchievement(
            "champTotal50",
            "成为第一名50次",
            () => score.TopCount >= 50
            , "Default"
        );
        achievements.Add(aChampx50);
        record("champTotal50", aChampx50);

        // Re-checked only when the score reports a new top count, never on a state change.
        score.OnUpdateTopCount.Subscribe(_ => {
            aChampx50.TryAchieving();
        });

        aChampx50.RegisterRatioFunc(() => score.TopCount / 50f);
        aChampx50.RegisterRatioTextFunc(() => $"{score.TopCount} / 50");
        aChampx50.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //地面の2倍雪玉
        Achievement aSnowballx2 = achievementManager.MakeNewAchievement(
            "x2Snowball",
            "做一个比你自己大2倍的雪球",
            () => score.MaxSnowballSizeRate >= 2f
            , "Default"
        );
        achievements.Add(aSnowballx2);
        record("x2Snowball", aSnowballx2);

        // Both snowball achievements subscribe to this same size-rate stream, so one update
        // re-checks both of them.
        score.OnUpdateMaxSnowballSizeRate.Subscribe(size => {
            aSnowballx2.TryAchieving();
        });

        aSnowballx2.RegisterRatioFunc(() => score.MaxSnowballSizeRate / 2f);
        // Shows the rate truncated, not rounded, to one decimal. For example, 2.37 times 10 is
        // 23.7, floored to 23, times 0.1 gives 2.3.
        aSnowballx2.RegisterRatioTextFunc(() => $"次数 {Mathf.Floor(score.MaxSnowballSizeRate * 10) * 0.1f:0.0}");
        aSnowballx2.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //地面の4倍雪玉
        Achievement aSnowballx4 = achievementManager.MakeNewAchievement(
            "x4Snowball",
            "做一个比你自己大4倍的雪球",
            () => score.MaxSnowballSizeRate >= 4f
            , "Default"
        );
        achievements.Add(aSnowballx4);
        record("x4Snowball", aSnowballx4);

        score.OnUpdateMaxSnowballSizeRate.Subscribe(size => {
            aSnowballx4.TryAchieving();
        });

        aSnowballx4.RegisterRatioFunc(() => score.MaxSnowballSizeRate / 4f);
        aSnowballx4.RegisterRatioTextFunc(() => $"次数 {Mathf.Floor(score.MaxSnowballSizeRate * 10) * 0.1f:0.0}");
        aSnowballx4.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //4人撃破
        Achievement aKill4in1 = achievementManager.MakeNewAchievement(
            "Kill4In1Game",
            "在一轮比赛中击败4名以上的选手",
            () => score.KillPerOneGame >= 4
            , "Default"
        );
        achievements.Add(aKill4in1);
        record("Kill4In1Game", aKill4in1);

        // The 4-kill and 6-kill achievements share the per-game kill stream. For example, 5 kills
        // clears this one while the other shows 5/6.
        score.OnUpdateKillPerOneGame.Subscribe(count => {
            aKill4in1.TryAchieving();
        });

        // Three kills in a game give 3/4 = 0.75.
        aKill4in1.RegisterRatioFunc(() => score.KillPerOneGame / 4f);
        aKill4in1.RegisterRatioTextFunc(() => $"{score.KillPerOneGame}/4");
        aKill4in1.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //6人撃破
        Achievement aKill6in1 = achievementManager.MakeNewAchievement(
            "Kill6In1Game",
            "在一轮比赛中击败6名以上的选手",
            () => score.KillPerOneGame >= 6
            , "Default"
        );
        achievements.Add(aKill6in1);
        record("Kill6In1Game", aKill6in1);

        score.OnUpdateKillPerOneGame.Subscribe(count => {
            aKill6in1.TryAchieving();
        });

        aKill6in1.RegisterRatioFunc(() => score.KillPerOneGame / 6f);
        aKill6in1.RegisterRatioTextFunc(() => $"{score.KillPerOneGame}/6");
        aKill6in1.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //合計100キル
        Achievement aKillTotal100 = achievementManager.MakeNewAchievement(
            "KillTotal100",
            "击杀100个敌人",
            () => score.TotalKillCount >= 100
            , "Default"
        );
        achievements.Add(aKillTotal100);
        record("KillTotal100", aKillTotal100);

        // The total-kill achievement is re-checked on the per-game kill stream, reading
        // TotalKillCount whenever that per-game count updates.
        score.OnUpdateKillPerOneGame.Subscribe(count => {
            aKillTotal100.TryAchieving();
        });

        // For example, 37 total kills give 0.37.
        aKillTotal100.RegisterRatioFunc(() => score.TotalKillCount / 100f);
        aKillTotal100.RegisterRatioTextFunc(() => $"{score.TotalKillCount}/100");
        aKillTotal100.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );



        //分段条件３段階までで解除するランク達成実績
        Achievement aRank1 = achievementManager.MakeNewAchievement(
            "Rank1Silver",
            "到达白银分段",
            () => score.Rank >= 3
            , "Default"
        );
        achievements.Add(aRank1);
        record("Rank1Silver", aRank1);

        // Each of the six rank achievements adds its own subscription to the rank stream, so one
        // rank change re-checks all of them. The thresholds rise by 3, from 3 up to 18.
        score.OnUpdateRank.Subscribe(rank => {
            aRank1.TryAchieving();
        });

        // The ratio is Rank divided by the threshold and is not capped here: Rank 4 gives about
        // 1.33.
        aRank1.RegisterRatioFunc(() => score.Rank / 3f);
        aRank1.RegisterRatioTextFunc(() => $"{score.Rank}/3");
        aRank1.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //分段条件３段階までで解除するランク達成実績
        Achievement aRank2 = achievementManager.MakeNewAchievement(
            "Rank2Gold",
            "到达黄金分段",
            () => score.Rank >= 6
            , "Default"
        );
        achievements.Add(aRank2);
        record("Rank2Gold", aRank2);

        score.OnUpdateRank.Subscribe(rank => {
            aRank2.TryAchieving();
        });

        // Rank 3 shows 3/6 here, a ratio of 0.5.
        aRank2.RegisterRatioFunc(() => score.Rank / 6f);
        aRank2.RegisterRatioTextFunc(() => $"{score.Rank}/6");
        aRank2.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //分段条件３段階までで解除するランク達成実績
        Achievement aRank3 = achievementManager.MakeNewAchievement(
            "Rank3Diamond",
            "到达钻石分段",
            () => score.Rank >= 9
            , "Default"
        );
        achievements.Add(aRank3);
        record("Rank3Diamond", aRank3);

        score.OnUpdateRank.Subscribe(rank => {
            aRank3.TryAchieving();
        });

        aRank3.RegisterRatioFunc(() => score.Rank / 9f);
        aRank3.RegisterRatioTextFunc(() => $"{score.Rank}/9");
        aRank3.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //分段条件３段階までで解除するランク達成実績
        Achievement aRank4 = achievementManager.MakeNewAchievement(
            "Rank4Expert",
            "实现专家等级",
            () => score.Rank >= 12
            , "Default"
        );
        achievements.Add(aRank4);
        record("Rank4Expert", aRank4);

        score.OnUpdateRank.Subscribe(rank => {
            aRank4.TryAchieving();
        });

        aRank4.RegisterRatioFunc(() => score.Rank / 12f);
        aRank4.RegisterRatioTextFunc(() => $"{score.Rank}/12");
        aRank4.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //分段条件３段階までで解除するランク達成実績
        Achievement aRank5 = achievementManager.MakeNewAchievement(
            "Rank5Master",
            "达到大师级别",
            () => score.Rank >= 15
            , "Default"
        );
        achievements.Add(aRank5);
        record("Rank5Master", aRank5);

        score.OnUpdateRank.Subscribe(rank => {
            aRank5.TryAchieving();
        });

        aRank5.RegisterRatioFunc(() => score.Rank / 15f);
        aRank5.RegisterRatioTextFunc(() => $"{score.Rank}/15");
        aRank5.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );

        //分段条件３段階までで解除するランク達成実績
        Achievement aRank6 = achievementManager.MakeNewAchievement(
            "Rank6Legend",
            "达到传奇级别",
            () => score.Rank >= 18
            , "Default"
        );
        achievements.Add(aRank6);
        record("Rank6Legend", aRank6);

        score.OnUpdateRank.Subscribe(rank => {
            aRank6.TryAchieving();
        });

        aRank6.RegisterRatioFunc(() => score.Rank / 18f);
        aRank6.RegisterRatioTextFunc(() => $"{score.Rank}/18");
        aRank6.AddListenerOnAchieved(
            (Achievement a) =>
            {
                SingletonMonoBehaviour<ActivePopup>.Instance.OpenAchievePopup(a);
            }
        );
    }
}
