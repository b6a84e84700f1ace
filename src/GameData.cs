/*
 * Scene component holding the eggshell game's settings and run state: mode, game-over flag, rings
 * passed this run, shard colours and burst force, the shell's physic material and the safe shards
 * used on rebirth. Awake points Instance at it, and SaveMaxStage keeps the best m_maxStage in
 * PlayerPrefs.
 */
using UnityEngine;

//蛋壳游戏的数据：模式、关卡进度和碎片参数；
public class GameData : MonoBehaviour
{
    private static GameData _instance;

    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData();
            }

            return _instance;
        }
    }

    public enum GameMode
    {
        LevelMode,
        EndlessMode
    }

    //当前的游戏模式
    public GameMode m_gameMode = GameMode.LevelMode;

    //是否已经失败
    [HideInInspector]
    public bool m_isGameOver = false;

    //本局通过的圆环数
    [HideInInspector]
    public int m_maxStage = 0;

    //碎片变色的颜色组
    public Color[] m_colorsDanger;

    //碎片飞散的力度、爆炸点高度和半径
    public float m_bounceForce = 300f;
    public float m_breakPointY = -1f;
    public float m_bounceRadius = 5f;

    //蛋壳的物理材质
    public PhysicMaterial m_ball;

    //复活时放在失败圆环上的安全碎片
    public GameObject[] m_safePrefabs;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Keeps the highest stage reached under "MaxStage", so the record survives across runs.
    /// </summary>
    public void SaveMaxStage()
    {
        // Writes only on a new record: a stored 12 with an m_maxStage of 9 leaves 12.
        if (m_maxStage > PlayerPrefs.GetInt("MaxStage", 0))
        {
            PlayerPrefs.SetInt("MaxStage", m_maxStage);
        }
    }
}
