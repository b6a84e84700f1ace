/*
 * Runs one level. Awake uses the static itemClick index to pick the level colour and ball trail,
 * and it dresses the floor. Start then waits briefly, recolours the path tiles in Gobj, adds a
 * spotlight, records the lowest tile z, starts diamond spawning on boss levels, and has
 * HandleBallSkin swap in the selected ball. LateUpdate compares coveredarea and coveredCol with
 * the size of Gobj. Once either reaches it on a non-boss level, LateUpdate stops play, fires
 * fireworks once and calls BallMove.AfterWin 3.2 seconds later. The static fields share state
 * across scenes and scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

public class GameManager_QQCMG : MonoBehaviour {
    /// <summary>
    /// These are the path tiles the ball must paint. Their count is the win target in LateUpdate
    /// and the set that CreateDiamond scans, and element 0 is turned white in Start.
    /// </summary>
    public List<Script> Gobj = new List<Script>();
    private bool isFirstAddCol = true;
    public static bool isTestLevel;//测试关，直接加载（查看第一个记录的关卡）
    public List<GameObject> diamondList = new List<GameObject>();//记录所有的钻石
    private float createDiamondInterval = 3f;//钻石生成时时间间隔
    /// <summary>
    /// Scene names that make JudgeCam choose CamState.State1, which gets the larger 80 by 120 floor
    /// in setWallColor.
    /// </summary>
    private string[] levelState1 = new string[] { "112", "118", "122", "130", "132", "136", "140", "144", "147" };

    public int count;
    public GameObject Obj;

    public bool gamewin = false;
    public int totalAreatocover;
    public int coveredarea;

    public Vector3 pos;

    public static GameManager_QQCMG Instance = null;

    public static bool isPlaying = false;//游戏是否开始
    public static float maxZPos = -4f;//所有地板中最大的z坐标值

    private float lasttime;
    private UIManager_QQCMG uiManager;
    //跳墙
    public Material qianbiPreb;
    public int coveredCol;
    public static int curLevel = 0;
    public static bool isBossLevel = false;
    public static int diamondNum = 0; //钻石总数（退出游戏时清零）
    public static int stepCount = 20;
    public static int diamondNumInBossLev = 0;//（退出游戏时清零）
    public static string skinName = "Ball";//角色小球的名字
    public static int GameState = 2; //0正常 1模式   2无尽 3收集
    public static int intCrystalBallTotal = 5;//水晶球数量（退出游戏时清零）
    public static bool isLoadBall = false;//是否加载星星小球  权限是否有  针对异常特殊形状小球
    public static int intSkinTotal = 15;//角色皮肤总数
    public static bool isContinueGame = false;
    public static int remainTime = 21;
    public static bool isSpecialSkin = false;//添加光环
    public static int ballChild;//小球的子物体数量（加载进去就清零）
    private Color[] ColorForLevel;

    public Color currentcolor;
    [HideInInspector]
    public GameObject ballTrail;                           //拖尾数组索引从0开始
    public static bool isInitSkin = false;
    private int ballinListIndex;

    public Vector3 stopPos;
    private bool isPlayedLihua;
    private bool isTimer;
    public static bool isHitGameObjEqualBall;
    public static bool isPlayPingPong;

    [HideInInspector]
    public string ballTrailName;
    [HideInInspector]
    public GameObject[] pathGameObjects;

    private Vector3 lastPos;
    private Rigidbody rb;
    private Vector3 ballPos;

    public static int itemClick;

    CamState camState;
    private void Awake()
    {
        // Added in Awake so that Start can find it with FindObjectOfType and call Init.
        gameObject.AddComponent<HandleBallSkin>();
        Instance = this;
        uiManager = FindObjectOfType<UIManager_QQCMG>();

        // Sixteen level colours, indices 0 to 15, picked by itemClick below.
        ColorForLevel = new Color[] { new Color(241f / 255, 100f / 255, 3f / 255),
            new Color(160f / 255, 0, 229f / 255),
            new Color(3f / 255, 130f / 255, 241f / 255),
            new Color(85f / 255, 200f / 255, 7f / 255),
            new Color(221f / 255, 0, 15f / 255),
            new Color(0 / 255, 61f / 255, 229f / 255),
            new Color(229f / 255, 117f / 255, 0),
            new Color(128f / 255, 183f / 255, 1f / 255),
            new Color(238f / 255, 105f / 255, 3f / 255),
            new Color(250f / 255, 96f / 255, 4f / 255),
            new Color(250f / 255, 96f / 255, 4f / 255),
            new Color(191f / 255, 106f / 255, 0),
            new Color(121f / 255, 193f / 255, 0),
            new Color(176f / 255, 0, 107f / 255),
            new Color(3f / 255, 130f / 255, 241f / 255),
            new Color(85f / 255, 200f / 255, 7f / 255),

        };

        // itemClick holds whatever value it had before this scene loaded. HandleBallSkin.Init only
        // reloads it from PlayerPrefs later, in Start.
        currentcolor = ColorForLevel[itemClick];

        ballTrail = FindObjectOfType<PrefabManager_QQCMG>().ballTails[itemClick];
        ballTrailName = ballTrail.name;

        setWallColor();

        gameObject.AddComponent<EasyTouch>();
    }

    public UIManager_QQCMG GetUIManager() {
        return uiManager;
    }

    /// <summary>
    /// Sets State1 only on a match and never resets it, so other scenes keep whatever camState
    /// already held.
    /// </summary>
    void JudgeCam() {
        string lev = SceneManager.GetActiveScene().name;
        for (int i = 0; i < levelState1.Length; i++) {
            if (lev == levelState1[i]) {
                camState = CamState.State1;
            }
        }
    }

    /// <summary>
    /// Adds at most one SwipeManager and clears gamewin on every enable, so the win sequence can
    /// fire again.
    /// </summary>
    private void OnEnable() {
        if (gameObject.GetComponent<SwipeManager>() == null) {
            gameObject.AddComponent<SwipeManager>();
        }
        gamewin = false;
    }

    /// <summary>
    /// Moves Stage to z = -28 at once, then waits 0.01 seconds so the rest runs on a later frame.
    /// </summary>
    IEnumerator Start() {
        if (GameObject.Find("Stage") != null) {
            GameObject.Find("Stage").transform.position = -Vector3.forward * 28f;
        }
        yield return new WaitForSeconds(0.01f);
        changePathColor();
        setOriginBallcolor();
        setInnerWall();

        CreateSpotLight();//创建聚光灯
        GetmaxZPos();

        Debug.Log("GameManager_QQCMG");

        // Spawning starts only if isBossLevel and isPlaying are both already true here. Otherwise
        // RepeatCreateDiamond has to be called again later.
        RepeatCreateDiamond();//老板关生成钻石

        // Destroys the scene's ball and creates the chosen skin in its place under the name Ball.
        FindObjectOfType<HandleBallSkin>().Init();

        GameObject diamondContainer = Instantiate(FindObjectOfType<PrefabManager_QQCMG>().DiamondContainer) as GameObject;
        diamondContainer.name = "DiamondContainer";
    }

    //老板关生成钻石，开启重复生成钻石的方法
    public void RepeatCreateDiamond() {
        // Each call adds another schedule that spawns at once and then every 3 seconds.
        // CancelInvokeCreateDiamond stops all of them by name.
        if (isBossLevel && isPlaying) {
            InvokeRepeating("CreateDiamond", 0f, createDiamondInterval);
        }
    }
    //关闭重复生成钻石的方法
    public void CancelInvokeCreateDiamond() {
        CancelInvoke("CreateDiamond");
    }
    public void CancelAllInvoke() {
        CancelInvoke();
    }

    //获取最大的Z坐标值（用于小球到最后一块时，生成粒子特效）
    void GetmaxZPos() {
        // Negates each direct child's local z, truncates it to an int, takes the maximum and
        // negates it back. Children at z -2, -5.5 and -3 give 2, 5 and 3, so maxZPos becomes -5,
        // the lowest z cut toward zero.
        int[] pos = new int[] { };
        foreach (Transform child in transform) {
            List<int> listPos1 = pos.ToList();
            listPos1.Add((int)-child.transform.localPosition.z);
            pos = listPos1.ToArray();
        }
        maxZPos = -GetMax(pos);
    }

    //寻找最大Z坐标值
    static int GetMax(int[] array) {
        int maxPos = array.Max();
        return maxPos;
    }

    //创建聚光灯
    void CreateSpotLight() {
        Instantiate(FindObjectOfType<PrefabManager_QQCMG>().spotLightPreb);
    }

    /// <summary>
    /// All three blocks test the same finish rule, coveredarea or coveredCol at least Gobj.Count,
    /// and none of them runs on boss levels. The first stops play. The second fires fireworks once
    /// and stamps lasttime. Because it runs before the third in the same frame, the stamp is set
    /// before the 3.2 second test reads it. The third calls AfterWin once, guarded by gamewin. If
    /// the last tile is painted at time 10, AfterWin runs on the first frame after 13.2.
    /// </summary>
    void LateUpdate() {//在最后一帧用的
        if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count){
            if (gamewin == false && isPlaying && !isBossLevel) { 
                isPlaying = false;
            }
        }
        if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count) {
            if (gamewin == false && isTimer == false && !isBossLevel) {
                CreateLihua();
                lasttime = Time.time;
                isTimer = true;
            }
        }
        if (!isBossLevel) {
            if (Time.time - lasttime > 3.2f) {
                if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count) {
                    if (gamewin == false) {
                        gamewin = true;
                        FindObjectOfType<BallMove>().AfterWin(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each tile gets its own roll. Random.Range(0, 0.99) below 0.1 is about a 10.1% chance, so 50
    /// tiles yield roughly five diamonds per call. Tiles that already hold a diamond are skipped,
    /// as is the tile under the ball (within 0.1 on x and z).
    /// </summary>
    public void CreateDiamond() {
        GetBallPos();
        for(int i = 0; i < Gobj.Count; i++) {
            if(Random.Range(0F, 0.99f) < 0.1f) {//改变钻石出现的概率
                if(Gobj[i].isHasDiamond == false) {
                    if (!(Mathf.Abs(ballPos.x - Gobj[i].transform.position.x) < 0.1f && Mathf.Abs(ballPos.z - Gobj[i].transform.position.z) < 0.1f)) {
                        GameObject diamond = Instantiate(FindObjectOfType<PrefabManager_QQCMG>().diamondPrefab) as GameObject;
                        diamond.transform.SetParent(Gobj[i].transform, true);
                        diamond.name = "diamond";
                        diamond.transform.position = Gobj[i].transform.position;
                        diamondList.Add(diamond);
                        Gobj[i].isHasDiamond = true;
                    }
                }
                
            }
        }
    }
    void GetBallPos() {
        // Finds the ball by name, so this relies on HandleBallSkin having named the new ball
        // skinName.
        ballPos = GameObject.Find(skinName).transform.position;
    }

    /// <summary>
    /// Runs after changePathColor has given each tile its own material, so sharedMaterial is this
    /// tile's copy and only the start tile turns white.
    /// </summary>
    void setOriginBallcolor() {//设置小球的初始颜色
        Gobj[0].transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1);
    }

    /// <summary>
    /// Reading .material gives each tile's child renderer its own copy before colouring it. Entry i
    /// of pathGameObjects is child 0 of tile i in Gobj.
    /// </summary>
    void changePathColor() {//设置路径的颜色（还有子物体）
        pathGameObjects = new GameObject[Gobj.Count];
        for (int i = 0; i < Gobj.Count; i++) {
            Gobj[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.color =
                new Color(0.4952f, 0.615f, 0.6603f, 1);
            pathGameObjects[i] = Gobj[i].transform.GetChild(0).gameObject;
        }
    }

    void setWallColor() {
        // Runs first because the floor scale chosen below depends on camState.
        JudgeCam();
        if (GameObject.Find("Directional Light (1)") != null) {
            GameObject.Find("Directional Light (1)").gameObject.SetActive(false);
        }
        // The floor container is found by name. Child 0 stays as the floor and every later child
        // is hidden.
        GameObject wall = GameObject.Find("GameObject");
        int floorwallnum = Random.Range(0, 7);
        int len = FindObjectOfType<PrefabManager_QQCMG>().floorMat.Length;
        for (int i = 1; i < wall.transform.childCount; i++) {
            wall.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Integer Random.Range excludes the upper bound, so ran is always a valid floorMat index.
        int ran = Random.Range(0, len);
        wall.transform.GetChild(0).GetComponent<MeshRenderer>().material = FindObjectOfType<PrefabManager_QQCMG>().floorMat[ran];
        wall.transform.GetChild(0).transform.position = new Vector3(0, wall.transform.GetChild(0).transform.position.y - 0.3f, 3);
        if (camState == CamState.State1) {
            wall.transform.GetChild(0).transform.localScale = new Vector3(80, wall.transform.GetChild(0).transform.localScale.y, 120);
        } else {
            wall.transform.GetChild(0).transform.localScale = new Vector3(40, wall.transform.GetChild(0).transform.localScale.y, 40);
        }
    }
    /// <summary>
    /// isPlayedLihua limits this to one run per instance. It plays the sound, vibrates the phone,
    /// starts PrePingPong and parents a firework effect to the main camera at zero local position
    /// and rotation, so the effect follows the view.
    /// </summary>
    void CreateLihua() {
        if (isPlayedLihua == false) {

            SoundManager_QQCMG._soundManager.play("PlayLiHua");
            ADManager.Instance.ShockPhone();

            StartCoroutine(FindObjectOfType<BallMove>().PrePingPong());

            GameObject lihua = Instantiate(FindObjectOfType<PrefabManager_QQCMG>().liHuaPreb) as GameObject;
            GameObject mainCamera = GameObject.Find("Main Camera");
            lihua.transform.SetParent(mainCamera.transform);
            lihua.transform.localEulerAngles = Vector3.zero;
            lihua.transform.localPosition = Vector3.zero;

            isPlayedLihua = true;
        }
    }
    /// <summary>
    /// Returns one of seven fixed colours for 0 to 6. Any other value returns new Color(), which
    /// has all channels at zero.
    /// </summary>
    Color getRanColor(int ran) {
        Color color = new Color();
        switch (ran) {
            case 0:
                color = new Color(217f / 255, 92f / 255, 9f / 255, 1);
                break;
            case 1:
                color = new Color(1f / 255, 161f / 255, 23f / 255, 1);
                break;
            case 2:
                color = new Color(72f / 255, 79f / 255, 70f / 255, 1);
                break;
            case 3:
                color = new Color(132f / 255, 0, 62f / 255, 1);
                break;
            case 4:
                color = new Color(55f / 255, 113f / 255, 112f / 255, 1);
                break;
            case 5:
                color = new Color(118f / 255, 35f / 255, 111f / 255, 1);
                break;
            case 6:
                color = new Color(171f / 255, 70f / 255, 129f / 255, 1);
                break;
        }
        return color;
    }
    /// <summary>
    /// Recolours only direct children that have no children of their own.
    /// </summary>
    void setInnerWall() {
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).childCount == 0) {
                transform.GetChild(i).transform.GetComponent<Renderer>().material.color = new Color(234f / 255, 226f / 255, 226f / 225, 225f / 255);
            }
        }
    }
    void WinEffect() {

    }

}
