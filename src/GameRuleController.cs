/*
 * Runs a match: creates hidden AI enemies when Matching starts, places and arms them at CountDown,
 * steps them each fixed frame during Game, LosePlayer and Result, and removes them on Title. Every
 * death goes through LosePlayer, which counts live participants, drops dead enemies from
 * ActiveEnemies and picks the next state or AI mode from how many remain. Other components read
 * ActiveEnemies, PlayerNum and the death and win events.
 */
using System;
using System.Collections.Generic;
using HyperCasual;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Linq;

public class GameRuleController : SingletonMonoBehaviour<GameRuleController>
{
    [SerializeField]
    private BallHolderController player;

    [SerializeField]
    private BallHolderController EnemyPrefab;

    [SerializeField]
    private int enemyNum = 1;

    public BallHolderController Player
    {
        get { return player; }
    }
    public List<BallHolderController> ActiveEnemies { get; } = new List<BallHolderController>();
    /// <summary>
    /// The player plus enemyNum enemies, e.g. 4 when enemyNum is 3.
    /// </summary>
    public int PlayerNum
    {
        get { return enemyNum + 1; }
    }

    public event Action<BallHolderController> OnDeadPlayer;
    public event Action<BallHolderController> OnWonPlayer;

    private int nowPlayerCount;

    void Start()
    {
        // Title配置する際にEnemyを削除
        StateManager.Title.OnStart.Subscribe(_ => DeletePlayers());

        // シーン開始時にEnemyを配置
        StateManager.Matching.OnStart.Subscribe(_ => InitGame());

        // 配置開始時にTransformを再設定
        StateManager.CountDown.OnStart.Subscribe(_ => InitEnemiesTransform());

        // Added before the LosePlayer handler at the end of Start: if enemies remain the player
        // has lost, so the state moves to LosePlayer and the survivors wander.
        player.OnDead += () =>
        {
            if (ActiveEnemies.Count == 0)
            {
                return;
            }
            
            SingletonMonoBehaviour<StateManager>.Instance.ShiftTo(StateManager.LosePlayer);
            ChangeAllEnemiesAI(AIInputWrapper.AiType.RandomWalk);
        };

        // タイトル移行時にEnemyを非表示
        StateManager.Title.OnStart.Subscribe(_ =>
        {
            foreach (var machine in ActiveEnemies)
            {
                machine.Destroy();
            }
        });

        // Gameシーン実行中
        StateManager.Game.OnFixedUpdate
            .Merge(StateManager.LosePlayer.OnFixedUpdate)
            .Merge(StateManager.Result.OnFixedUpdate)
            .Subscribe(_ =>
            {
                foreach (var machine in ActiveEnemies)
                {
                    machine._FixedUpdate();
                }
            });

        player.OnDead += ()=>LosePlayer(player);
    }

    private void InitGame()
    {
        SetEnemies(enemyNum);
        nowPlayerCount = PlayerNum;
    }

    /// <summary>
    /// Enemy display names, reshuffled in place by SetEnemies before each match; enemies take them
    /// in creation order, so enemyNum must not exceed the list length.
    /// </summary>
    private static string[] nameList = new string[] { "阿娟", "月色涵光", "依宝贝", "＊﹏灬尐倩〆", "半永久", "小静", "假如喜歡", "傲菡°\uE32E", "杰哥", "小慧", "冰糖", "小太阳", "嘭嘭嘭你的预言", "只想懂你", "金色太阳花", "左岸的微笑", "雪团", "滚雪球", "～朵～", "裘裘", "北风", "豆芽儿宠物", "港姐", "颖火虫", "酷函儿", "东望西张", "沫", "婷", "松果", "明天", "爱奥", "晚霞", "燕语", "糯米", "聂___", "恋懿", "妮妮", "橘子", "仔仔安", "谦爱", "米粒哒麻麻", "让开心陪着流泪", "云水禅", "何必执着", "小路路妈妈", "陌上花开", "芳芳妹", "小企鹅", "逗你玩", "雅居小段段", "娅彤", "寒", "白雪", "昱彤", "煜霖妈", "燕子", "海上飘着的云", "小贝", "清竹飘兩真爱无敌", "花开两朵", "精彩彤妹", "出美颜", "小小孩", "兽兽女神", "浅笑", "阿呆", "大佛爷", "洁芳", "大雪人", "瑶瑶", "向日葵～", "超哥", "颖", "艳", "爷单身却潇洒", "梦醒时分", "闪闪", "雪花飘飘", " 帅女柒柒 ", "棉花糖", "儿子叫妈妈 \uE41C", "蓝莓", "薇", "福启常乐", "快乐星球", "喵", "早起的＂鸟儿＂有虫吃", "西", "艾佛莉尔小姐", "鱼沉深海心未凉", "青柠", "微爱联盟兰兰", "霜降", "小黄人快跑", "哈喽", "芒果", "小汤圆", "叶子", "国小瘦", "傲尊代理", "白衣染", "饭团", "幸福之家", "小黑", "花椒", "萍水相逢", "路边小店～豆豆", "小雨", "乐乐熊", "一生平安", "丶蕝蝂℡", "文具精品屋", "姐是痞气大的女汉纸", "拾忆", "谭某某", "玉嫣", "x\u2006y", "悦悦", "跑跑", "化妆师 A", "山竹", "再平凡姐也是限量版", "丫头", "铁头", "哎哟喂", "夏雪", "幽兰香", "我是你永远得不到的爸爸", "凯", "什么样的阳光才能暖人心脏", "品味", "摸服哥", "柔雪", "发飞的风筝", "萌宝小儿推拿", "﹌娜", "安之若素", "高傲控制不了我的低调", "云朵", "星星", "小土豆", "南在南方", "瑶女", "摆渡人", "花开", "冬瓜", "文菊", "熊大", "幸运蕾", "意中人友", "风铃", "倔强大樊", "柠檬", "安安", "吴彦祖" };

    private void SetEnemies(int playerNum)
    {
        nameList = nameList.OrderBy(i=>Guid.NewGuid()).ToArray();
        for (int i = 0; i < playerNum; i++)
        {
            CreateEnemy(i);
        }
    }

    private void CreateEnemy(int idx)
    {
        // Integer Random.Range excludes its upper bound, so the offset is -10 to 9; a rank of 3
        // with a roll of -8 gives -5, which the clamp raises to 0.
        int rank = SingletonMonoBehaviour<ScoreManager>.Instance.Rank + Random.Range(-10,10);
        rank = Mathf.Clamp(rank, 0, ScoreManager.requireExp.Length-1);

        // 生成
        var enemy = Instantiate(EnemyPrefab, transform);
        // Stays hidden and weightless until InitEnemiesTransform places it at CountDown.
        enemy.gameObject.SetActive(false);
        enemy.PlayerName = nameList[idx];
        enemy.OnDead += () => LosePlayer(enemy);
        enemy.Rank = rank;
        enemy.GetComponent<Rigidbody>().useGravity = false;

        // A single enemy hunts the player at once; several start wandering and are turned on the
        // player by LosePlayer.
        enemy.GetComponent<AIInputWrapper>().ChangeAI(enemyNum == 1 ? AIInputWrapper.AiType.AttackPlayer : AIInputWrapper.AiType.RandomWalk);
        var skin = SingletonMonoBehaviour<SkinManager>.Instance.GetRandomSkin();
        skin.RegisterController(enemy);
        ActiveEnemies.Add(enemy);
    }

    private void InitEnemiesTransform()
    {
        var pos = SingletonMonoBehaviour<FieldManager>.Instance.currentField.SpawnPoints;
        // Spawn points are dealt round robin: 3 points and 5 enemies give indexes 0, 1, 2, 0, 1,
        // and the offset of up to 4 units on X and Z keeps enemies on one point apart.
        pos = pos.OrderBy(_ => Guid.NewGuid()).ToArray();
        
        var i = 0;
        foreach (var enemy in ActiveEnemies)
        {
            var ip = UnityEngine.Random.insideUnitCircle * 4;
            var startPosition = pos[i++ % pos.Length].position + new Vector3(ip.x, 0, ip.y);
            startPosition.y = 0;

            enemy.gameObject.SetActive(true);
            // Takes back enemies that MatchingUI moved into its slots.
            enemy.transform.SetParent(transform);
            enemy.initAttitude();

            enemy.transform.position = startPosition;
            enemy.transform.rotation = Quaternion.Euler(0, Random.value * 360, 0);
            enemy.GetComponent<Rigidbody>().useGravity = true;

            enemy.SetSnowBall();
        }
    }

    private float RandomFieldPos()
    {
        return Random.Range(-13, 13);
    }


    private void DeletePlayers()
    {
        foreach (var machine in ActiveEnemies)
        {
            machine.Destroy();
        }

        ActiveEnemies.Clear();
    }

    private void LosePlayer(BallHolderController machine)
    {
        // With one participant left, later deaths change nothing, so the winner is settled once.
        if (nowPlayerCount <= 1)
        {
            return;
        }

        nowPlayerCount--;
        // The player is never removed here; a dead enemy leaves the list at once and its object is
        // destroyed two seconds later.
        if (Player != machine)
        {
            ActiveEnemies.Remove(machine);
            Destroy(machine.gameObject, 2);
        }

        OnDeadPlayer?.Invoke(machine);

        // With enemyNum 3, the first enemy death leaves 2 and turns both on the player; killing
        // those two leads to Success and OnWonPlayer for the player. If player.isDead is set while
        // one enemy remains, that enemy stops and is reported as winner.
        if (!player.isDead && ActiveEnemies.Count <= 0)
        {
            SingletonMonoBehaviour<StateManager>.Instance.ShiftTo(StateManager.Success);
        }

        if (!player.isDead && ActiveEnemies.Count == 2)
        {
            ChangeAllEnemiesAI(AIInputWrapper.AiType.AttackPlayer);
        }

        if (player.isDead && ActiveEnemies.Count == 1)
        {
            ChangeAllEnemiesAI(AIInputWrapper.AiType.Stay);
            OnWonPlayer?.Invoke(ActiveEnemies.First());
        }

        if (!player.isDead && ActiveEnemies.Count == 0 && OnWonPlayer != null)
        {
            OnWonPlayer(player);
        }
    }

    public void ChangeAllEnemiesAI(AIInputWrapper.AiType type)
    {
        foreach (var machine in ActiveEnemies)
        {
            machine.GetComponent<AIInputWrapper>().ChangeAI(type);
        }
    }
}
