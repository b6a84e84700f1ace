/*
 * Shared game state. Awake publishes the instance as _gameManager, and its instance fields hold
 * per-step counters and flags that bullets, LevelScript and MovePlayer read and write. Its static
 * fields hold session-wide values such as score, input, rebirth and super-bullet state. Update
 * only keeps CurrentObstaclestoDestroy from staying below zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// This is assigned in Awake, so scripts reading it need this component awake first. Any later
    /// GameManager overwrites it.
    /// </summary>
    public static GameManager _gameManager;

    public int ObstaclesDestroyed;
    public bool GameStarted;
    /// <summary>
    /// LevelScript sets this from the current tower's child count minus one and adds TreasureHealth
    /// on the final step. Obstacle and treasure hits lower it.
    /// </summary>
    public int CurrentObstaclestoDestroy;
    [HideInInspector]
    public int CurrentTotalDestroy;
    public bool CanFire;
    public bool LevelComplere;
    public static bool isMouseDown = false;
    public static bool canRotato = false;
    public static bool CanRebirth = true;
    public Shader TochangeShader;
    public GameObject RedYelloBox;
    public GameObject jianshePrefab;
    public int CurrentStep;
    public static bool isEnterStop = false;
    public static int levelNum = 1;
    public static bool isExitGame = true;
    public static bool isGameUI = true;
    public static bool isCdFull = false;
    public static bool isSuperBullet = false;
    public static bool updateFlag = false;
    public static bool hasPower = false;
    public static bool cdNotfullbtn = false;
    public static bool isChoosed = false;
    public static int score = 0;
    public static int diamondNum = 0;
    public static int itemClick = 0;
    public static float coolDownSpeed = 1f;
    public static int winStateNum = 1;
    public static int diamondWatchVDNum = 5;
    public static int winTotaldiamondNum = 5;
    public static int rewardNumIndex = 0;
    public static int[] rewardNums = new int[] { 5, 3, 2 };
    public static bool isCoolDownCDFull = false;
    public static int CDTYPE = 0;
    public static Vector3 collisionBulletPos = new Vector3();
    public static Vector3 playerCamerarPos = new Vector3();
    public static Vector3 playerPos = new Vector3();
    public static bool isDestroyXuli = false;
    public static GameObject playerCamerar;
    public static int freeCardUIran = 10;
    public static bool isCdReadey = false;
    public static int skinTotalNum = 7;
    public static int totalTowersNum = 0;
    public static System.DateTime CurStartTime;
    public static System.DateTime LastEndTime;
    public static System.TimeSpan delaTime;
    [HideInInspector]
    public static int ringsNum;
    public enum SuperCollision
    {
        NUll = 0,
        Obstacle = 1,
        STOP = 2
    }
    /// <summary>
    /// Holds a SuperCollision value as an int: bullets write 1 on any trigger hit by a super bullet
    /// and 2 on its Stop hit.
    /// </summary>
    public static int SuperCollisionType = (int)SuperCollision.Obstacle;
    public static bool isPlaySuperBulletEff = false;
    void Awake()
    {
        _gameManager = this;
    }
    void Start()
    {
   
    }

    void Update()
    {
        // Treasure hits beyond the count can push this below zero. It is reset to zero here each
        // frame.
        if (CurrentObstaclestoDestroy <= 0)
        {
            CurrentObstaclestoDestroy = 0;
        }
    }
}
