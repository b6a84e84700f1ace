/*
 * Drives a ball-runner level. The player object moves forward along its local z each frame while a
 * drag positions the ball sideways and forward within the track. Start picks the platform texture
 * and background, locates the start and finish markers, and subscribes to the "GameOver",
 * "onReLive" and "SetSaveModel" events. Update converts the ball's z into a 0–100 progress
 * percentage that drives the finish, the stored best progress and the magnet and sprint power-up
 * timers. The integer overGame (0 running, 1 ending, 2 halted) and isGame gate what Update does
 * each frame, and GameOver, Relive and the timer callbacks change them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UniRx;
using LitJson;
using FairyGUI;
using System.Collections.Generic;


public class MoveScript : MonoBehaviour
{ 
    private GameObject plane;

    /// <summary>
    /// World position of the ball when GameOver fired; SetBallPos uses it to decide what to hide
    /// and where to respawn.
    /// </summary>
    private Vector3 GameOverPos;
    /// <summary>
    /// Scene objects whose initial poses GetAllMBS records; indexes match Standard and Standard1.
    /// </summary>
    private List<GameObject> AllGame = new List<GameObject>();
    /// <summary>
    /// Collects every active object with a mesh, box or sphere collider, except the named platform,
    /// finish and quad objects, and snapshots their positions and rotations so SetBallPos can
    /// restore them.
    /// </summary>
    void GetAllMBS()
    {
        MeshCollider[] all = FindObjectsOfType(typeof(MeshCollider)) as MeshCollider[];


        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].name == "Quad")
            {
                Debug.Log(all[i].name + "对象<<<<<<<<<<<<<<<<<<");
            }
            else
            {
                AllGame.Add(all[i].gameObject);
            }
        }
        Debug.Log(AllGame.Count + "所有对象++++++++");
        // Box and sphere colliders use the same name filter, so the track surface and the finish
        // stay out of the list.
        BoxCollider[] all2 = FindObjectsOfType(typeof(BoxCollider)) as BoxCollider[];
        for (int i = 0; i < all2.Length; i++)
        {
            if (all2[i].name == "platform" || all2[i].name == "Finish" || all2[i].name == "Platfrom")
            {
                Debug.Log(all2[i].name + "对象>>>>>>>>>>>>>>>>>>>>>");
            }
            else
            {
                AllGame.Add(all2[i].gameObject);
            }
        }


        SphereCollider[] all3 = FindObjectsOfType(typeof(SphereCollider)) as SphereCollider[];
        for (int i = 0; i < all3.Length; i++)
        {
            if (all3[i].name == "platform" || all3[i].name == "Finish" || all3[i].name == "Platfrom")
            {
                Debug.Log(all3[i].name + "对象>>>>>>>>>>>>>>>>>>>>>");
            }
            else
            {
                AllGame.Add(all3[i].gameObject);
            }
        }




        Debug.Log(AllGame.Count + "所有对象++++");
        // Filling both snapshot lists in one pass keeps index i pointing at the same object in
        // AllGame, Standard and Standard1.
        for (int i = 0; i < AllGame.Count; i++)
        {
            Standard.Add(AllGame[i].transform.position);
            Standard1.Add(AllGame[i].transform.rotation);
        }
        Debug.Log(Standard.Count + "所有对象++++");
    }
    /// <summary>
    /// Background colour choices as "R,G,B" strings with 0–255 components; Start splits them and
    /// divides each part by 255.
    /// </summary>
    string[] bgArr = { "96,176,241", "236,168,72", "236,104,77", "128,229,198", "203,87,212" };


    string[] bgArr1 = { "96,176,241", "236,168,72", "236,104,77", "203,87,212" };

    string[] bgArr2 = { "96,176,241", "236,168,72" };


    string[] bgArr3 = { "236,168,72", "236,104,77", "203,87,212" };

    /// <summary>
    /// Forward distance moved per frame; 0.07 normally, raised by sprint and by the finish.
    /// </summary>
    float speed = 0.07f;
    private GameObject cameraParent1;
    private Transform ball;

    private Vector3 startpos = Vector3.zero;
    private Vector3 endpos = Vector3.zero;
    private GameObject cameraParent;
    private Vector3 cameraOffset;
    private float offsetZ;
    private bool isGame;
    private Vector3 offset;
    private Vector3 targetScreenPoint;
    private bool isClick;
    private float finalZ;
    private float oriZ;
    private Vector3 movePos;
    private float startZ;
    private float finishZ;
    float sensitivity = 0.01f;
    Vector3 temp = Vector3.zero;
    private float finalX;
    private bool isLive;
    /// <summary>
    /// Run state: 0 while playing, 1 once death or finish has started (repeat GameOver calls and
    /// drag input are ignored), 2 when Update stops processing input entirely.
    /// </summary>
    private int overGame;
    private Vector3 startPosition;
    private GameObject start;
    private GameObject finish;
    private bool isOutLine;
    private bool IsFinish;
    private GameObject Sprint;
    private GameObject SprintZD;
    private GameObject DestinationEff;
    /// <summary>
    /// When true, Update keeps translating the player forward even though overGame is 2; stopBall
    /// sets it and onSuccess clears it.
    /// </summary>
    private bool Gameover;
    private GameObject Trails;
    private Vector3 StartPos;
    private Vector3 FinishPos;
    /// <summary>
    /// Becomes true on the first drag longer than the threshold; later presses then re-anchor the
    /// ball at once.
    /// </summary>
    private bool StartMove;


    void Start()
    {
        //初始化存在本地的钻石数量
        SaveDataManager.Instance.DiamondNum = PlayerPrefs.GetInt("SaveDiamondNum",SaveDataManager.Instance.DiamondNum);
        //初始化保存本地的衣服数据
        SaveDataManager.Instance.SkinData = PlayerPrefs.GetString("SaveSkinData", SaveDataManager.Instance.SkinData);
        //保存一下本地内存的时间和初始化时间
        StartFloat = SaveDataManager.Instance.TimeDiamondUIFloat;
        // Working copies of the power-up durations, counted down once per second by StartTime and
        // StartTimeSprint.
        StartFloatSprint= SaveDataManager.Instance.TimeSprint;
       

        Debug.Log("当前关卡" + PlayerPrefs.GetInt("Level"));
        // With multitouch off, Input.mousePosition follows a single finger, which the drag code
        // relies on.
        Input.multiTouchEnabled = false;
        plane = GameObject.Find("Level" + PlayerPrefs.GetInt("Level", 1) + "/Platfrom");

        //开始随机平台上的贴图
        int index = (int)Random.Range(0, 3);
        // The platform is looked up under several hierarchy paths; whichever is found gets one of
        // road1 to road3 as its texture, based on index 0–2.
        if (plane != null)
        {
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (index + 1));

        }
        else if (GameObject.Find("GameObject/platform") != null)
        {
            plane = GameObject.Find("GameObject/platform");
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (index + 1));

        }
        else if (GameObject.Find("platform") != null)
        {
            plane = GameObject.Find("platform");
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (index + 1));

        }
        else
        {
            plane = GameObject.Find("Level" + PlayerPrefs.GetInt("Level", 1) + "/Platfrom");
            Debug.Log("22222222222222222222" + plane.name);
            plane.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (index + 1));

        }
       
        // TestLoadScene is constructed for the platform, this object and the level root; the
        // instances are not kept.
        new TestLoadScene(plane);
        new TestLoadScene(gameObject);
        new TestLoadScene(GameObject.Find("Level" + PlayerPrefs.GetInt("Level", 1)));

        // Index 1 picks from the first four entries of bgArr and index 2 from bgArr1; index 0
        // leaves the camera's background colour unchanged.
        if (index == 1)
        {
            int bg = (int)Random.Range(0, 4);
            string[] bgC = bgArr[bg].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bgC[0]) / 255f, float.Parse(bgC[1]) / 255f, float.Parse(bgC[2]) / 255f);
        }
        else if (index == 2)
        {

            int bg = (int)Random.Range(0, 4);
            string[] bgC = bgArr1[bg].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bgC[0]) / 255f, float.Parse(bgC[1]) / 255f, float.Parse(bgC[2]) / 255f);

        }
        else if (index == 3)
        {
            int bg = (int)Random.Range(0, 4);
            string[] bgC = bgArr2[bg].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bgC[0]) / 255f, float.Parse(bgC[1]) / 255f, float.Parse(bgC[2]) / 255f);
        }
        else if (index == 4)
        {

            int bg = (int)Random.Range(0, 4);
            string[] bgC = bgArr3[bg].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(bgC[0]) / 255f, float.Parse(bgC[1]) / 255f, float.Parse(bgC[2]) / 255f);
        }


        // Start and finish markers may be named with either capital or lowercase initials; their z
        // values define the 0 % and 100 % points of progress.
        if (GameObject.Find("Start") != null)
        {
            start = GameObject.Find("Start");
        }
        else
        {
            start = GameObject.Find("start");
        }


        if (GameObject.Find("Finish") != null)
        {
            finish = GameObject.Find("Finish");
        }
        else
        {
            finish = GameObject.Find("finish");

        }

        cameraParent = GameObject.Find("Camera Parent");

        
        // The level label uses English or Chinese text depending on SetLanguage.Instance.Language.
        GameObject.Find("LevelNo").GetComponent<TextMesh>().text = SetLanguage.Instance.Language ? "Level" + PlayerPrefs.GetInt("Level", 1) : "关卡" + PlayerPrefs.GetInt("Level", 1);
        offsetZ = gameObject.transform.position.z - cameraParent.transform.position.z;
        cameraOffset = cameraParent.transform.position;
        ball = gameObject.transform.Find("Sphere");
        startZ = start.transform.position.z;
        finishZ = finish.transform.position.z;
        // Listeners are registered on the shared EventManager and removed again in OnDestroy.
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
        EventManager.GetInstance.AddEventListener("onReLive", Relive);
        // UIManager.beginGame lets a scene reload start the run immediately; it is cleared so the
        // next load waits for a swipe.
        if (UIManager.beginGame)
        {
            BeginGame();
            UIManager.beginGame = false;
        }

        LoadCra();
    }
    GameObject SuDuXian;
    GameObject cu2;
    /// <summary>
    /// Instantiates the finish and sprint effects hidden, rebuilds the skin model list from the
    /// children of Sphere/pifu, then applies the saved skin; box must be set here before Update
    /// runs.
    /// </summary>
    private void LoadCra()
    {
        box = gameObject.transform.Find("box").gameObject;
        GameObject DestinationZij = Resources.Load("CRA/jiesuanlizi") as GameObject;
        GameObject SprintZijd = Resources.Load("CRA/chongci") as GameObject;
        GameObject SprintZijd1 = Resources.Load("CRA/chong") as GameObject;

        Debug.Log("box" + box.name);
        // The finish effect is parented to the camera rig, so it stays in view as the camera
        // moves.
        DestinationEff = GameObject.Instantiate(DestinationZij, cameraParent.transform);
        DestinationEff.transform.localPosition = new Vector3(0, 6.4f, 15.2f);
        DestinationEff.SetActive(false);
        Sprint = GameObject.Instantiate(SprintZijd, gameObject.transform.Find("Sphere").gameObject.transform);
        Sprint.transform.localPosition = new Vector3(0, 0, 0);
        Sprint.SetActive(false);
        SprintZD= GameObject.Instantiate(SprintZijd1, gameObject.transform.Find("Sphere").gameObject.transform);
        SprintZD.transform.localPosition = new Vector3(0, 0, 0);
        SprintZD.SetActive(false);
        Trails = gameObject.transform.Find("Sphere").Find("Trails").gameObject;
        SuDuXian = GameObject.Find("suduxian");
        if(SuDuXian)
        {
            SuDuXian.SetActive(false);
        }
       
       
        // Cleared before refilling, so entries left in the shared list by an earlier call do not
        // shift the indexes that SetSaveModel matches against the save data.
        SaveDataManager.Instance.SaveModel.Clear();
        foreach (Transform item in transform.Find("Sphere/pifu").transform)
        {
            SaveDataManager.Instance.SaveModel.Add(item.gameObject);
        }
        SetSaveModel();
        EventManager.GetInstance.AddEventListener("SetSaveModel", SetSaveModel);

        DiamondUI diamondUI = new DiamondUI();
    }
    /// <summary>
    /// Shows the skin models whose save entry is "2" or "4" and hides the others; the last entry of
    /// the save array is skipped. SaveSkinIndex starts at the sentinel 10000, and SaveSkin ends
    /// false whenever any checked entry matched. Example: the array ["1","2","0","x"] hides model 0
    /// (index becomes 100, SaveSkin true), shows model 1 (SaveSkin false, index 1), then hides
    /// model 2 without changing the index. Trails therefore end up off. The array must not have
    /// more entries than SaveModel, or the indexing fails.
    /// </summary>
    private void SetSaveModel(object data=null)
    {
        Debug.Log("更换球球 模型");
        SaveDataManager.Instance.SaveSkinIndex = 10000;
        string[] arrIndex = SaveDataManager.Instance.GetSaveData();
        for (int i = 0; i < arrIndex.Length; i++)
        {
            if (i < arrIndex.Length - 1)
            {
                if (arrIndex[i] == "2" || arrIndex[i] == "4")
                {
                    Debug.Log("当前加载：" + SaveDataManager.Instance.SaveName[i] + "模型" + i);
                    SaveDataManager.Instance.SaveModel[i].SetActive(true);
                    SaveDataManager.Instance.SaveSkin = false;
                    SaveDataManager.Instance.SaveSkinIndex = i;
                }
                else
                {
                    SaveDataManager.Instance.SaveModel[i].SetActive(false);
                    // Only the first non-matching entry seen before any match turns on the default
                    // skin and its trail.
                    if (SaveDataManager.Instance.SaveSkinIndex == 10000)
                    {
                        SaveDataManager.Instance.SaveSkinIndex = 100;
                        SaveDataManager.Instance.SaveSkin = true;
                    }
                }
            }
            else
            {
                Debug.Log("当前普通皮肤");

            }
        }
        if (SaveDataManager.Instance.SaveSkin)
        {
            
            Trails.SetActive(true);

        }
        else
        {
            Trails.SetActive(false);

        }
      
    }
    /// <summary>
    /// Starts the run without waiting for a swipe, as begin does after one.
    /// </summary>
    private void BeginGame()
    {
        isGame = true;
        EventManager.GetInstance.DispatchEvent("GameBegin");
    }
    /// <summary>
    /// Removes this object's handlers so the shared EventManager no longer calls into the destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        Debug.Log("aaaaaaaaaasssssaaaaaaaaaa");
        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        EventManager.GetInstance.RemoveEventListener("onReLive", Relive);
        //加载球球模型事件
        EventManager.GetInstance.RemoveEventListener("SetSaveModel", SetSaveModel);
    }
    /// <summary>
    /// 复活
    /// </summary>
    void Relive(object _data)
    {
        // Revives after a death. It clears the end flags, plays the break-apart animation's "stop"
        // clip, resets the colour tag and textures, and puts the player, ball and camera back at
        // fixed local positions, with the camera 10.87 units behind the player.
        Gameover = false;
        Debug.Log("Relive");
        isGame = true;
        isLive = true;
        isClick = false;
        overGame = 0;

        gameObject.transform.Find("Sphere").Find("posui").GetComponent<Animation>().Play("stop"); ;
        ball.GetComponent<TriggerBall>().colorTag = "color0";
        int x = ball.transform.Find("posui").childCount;
        for (int i = 0; i < x; i++)
        {
            ball.transform.Find("posui").GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = null;
        }
        Debug.Log(SaveDataManager.Instance.SaveModel.Count+"rrrrrrrrrrrrrrrrr"+ SaveDataManager.Instance.SaveSkinIndex);

        for (int i = 0; i < SaveDataManager.Instance.SaveModel.Count; i++)
        {
            SaveDataManager.Instance.SaveModel[i].GetComponent<MeshRenderer>().material.mainTexture = null;
        }
        gameObject.transform.localPosition = new Vector3(0, 0, -21.7f);
        ball.transform.localPosition = new Vector3(0, 0, 0);
        cameraParent.transform.localPosition = new Vector3(0, 0, -32.57f);
        if (SaveDataManager.Instance.SaveSkin)
        {
            Trails.SetActive(true);

        }
        // GameOver removed this listener when it ran, so it is added back here to let the next
        // death register.
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
    }

    List<Vector3> Standard = new List<Vector3>();

    List<Quaternion> Standard1 = new List<Quaternion>();

    /// <summary>
    /// Respawns near the death point. Recorded objects whose starting z, in platform space, lies
    /// behind GameOverPos are hidden. The rest return to their recorded pose with zero velocity.
    /// The player is placed 15 units before the death z and a fresh Start marker 5 units before it.
    /// This needs GetAllMBS to have filled the three parallel lists.
    /// </summary>
    void SetBallPos()
    {
        Debug.Log("球的位置"+plane.transform.InverseTransformPoint(gameObject.transform.Find("Sphere").transform.position).z);
        for (int i = 0; i < AllGame.Count; i++)
        {
            if (plane.transform.InverseTransformPoint(Standard[i]).z < plane.transform.InverseTransformPoint(GameOverPos).z)
            {
                AllGame[i].SetActive(false);
            }
        }
        // Standard and AllGame were filled together, so Standard.Count is also a valid bound for
        // AllGame.
        for (int i = 0; i < Standard.Count; i++)
        {
            if (AllGame[i].activeSelf)
            {
                AllGame[i].transform.position = Standard[i];
                AllGame[i].transform.rotation = Standard1[i];
                if (AllGame[i].GetComponent<Rigidbody>())
                {
                    AllGame[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
            }
        }
        gameObject.transform.localPosition = new Vector3(0, 0, GameOverPos.z-15);
        cameraParent.transform.localPosition = new Vector3(0, 0, gameObject.transform.position.z - 10.57f);
        gameObject.transform.Find("box").transform.localPosition = new Vector3(0, 0, 0);
        gameObject.transform.Find("Sphere").transform.localPosition = new Vector3(0, 0, 0);
        // Any previous Start(Clone) is destroyed first so repeated respawns leave only one marker.
        if (GameObject.Find("Start(Clone)"))
        {
            Destroy(GameObject.Find("Start(Clone)"));

        }
        GameObject Start1 = Instantiate(Resources.Load("CRA/Start")) as GameObject;
        Start1.transform.position = new Vector3(0, GameOverPos.y, GameOverPos.z - 5);
        // GameOver turns on the camera animator; it is switched off here and the camera set back
        // to its play position.
        cameraParent.transform.Find("Main Camera").GetComponent<Animator>().enabled = false;
        cameraParent.transform.Find("Main Camera").transform.localPosition= new Vector3(0, 15, 6);


    }
    /// <summary>
    /// Handles a death. The overGame guard drops repeat calls. It records the ball's position,
    /// plays sound and vibration, hides all skins, cancels power-up flags, stops listening for
    /// further GameOver events, plays the break-apart animation, and after one second calls
    /// showDieOver.
    /// </summary>
    private void GameOver(object _data)
    {

        if (overGame == 1)
            return;
        GameOverPos= gameObject.transform.Find("Sphere").transform.position;
        ADManager.Instance.TJCustomEvent("shqq" + PlayerPrefs.GetInt("Level", 1), "fail");
        Debug.Log("GameOver");
        //最后一场声效
        SaveBallAudio.Instance.PlayAudioSmash();
        //设备震动
        ADManager.Instance.ShockPhone();
        for (int i = 0; i < SaveDataManager.Instance.SaveModel.Count; i++)
        {
            SaveDataManager.Instance.SaveModel[i].SetActive(false);
        }

        SaveDataManager.Instance.DiamondUIMagnet = false;
        SaveDataManager.Instance.DiamoondUISprint = false;
        //播放失败的动画
        EventManager.GetInstance.DispatchEvent("showFightAnimation");
        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        cameraParent.transform.Find("Main Camera").GetComponent<Animator>().enabled = true;
        overGame = 1;
        Trails = gameObject.transform.Find("Sphere").Find("Trails").gameObject;
        Trails.SetActive(false);
        gameObject.transform.Find("Sphere").Find("posui").GetComponent<Animation>().Play("play");
        Timers.inst.Add(1f, 1, showDieOver);

    }
    /// <summary>
    /// Sets overGame to 2 so Update stops handling input. It shows either the revive offer (with
    /// the progress percentage) or the fail screen, depending on UIManager.adArr, then stores the
    /// best progress for this scene.
    /// </summary>
    void showDieOver(object param)
    {
        Debug.Log("广告准备" + UIManager.adArr.ToString());

        overGame = 2;
        if (UIManager.adArr)       //需要广告
        {
            Debug.Log("<<<<" + (int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100));
            EventManager.GetInstance.DispatchEvent("ShowReLive", ((int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100)));//复活
        }
        else//不需要广告
        {
            EventManager.GetInstance.DispatchEvent("ShowFail");//失败                   
        }

        //预先记录当前进度
        if (((int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100)) > PlayerPrefs.GetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "Per", 0))
        {
            // Progress can exceed 100 once the ball passes the finish marker; the stored value is
            // capped. Example: 130 against a saved 80 stores 100.
            if (((int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100)) > 100)
            {
                PlayerPrefs.SetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "Per", 100);
            }
            else
            {
                PlayerPrefs.SetInt(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "Per", ((int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100)));
            }
        }

    }
    /// <summary>
    /// Runs 1.5 s after the finish line is passed; it halts input while Gameover keeps the player
    /// moving, then onSuccess stops that 2 s later.
    /// </summary>
    void stopBall(object param)
    {
        overGame = 2;
        Gameover = true;
        Timers.inst.Add(2, 1, onSuccess);
    }
    #region 鼠标处理方法
    private Vector3 direction;
    private Vector3 prevPos;
    private Vector3 currentPos;
    GameObject box;
    //鼠标滑动
    void UpdateMousePosition()
    {
        // On the press frame both samples are equal, so the first delta is zero; while held,
        // currentPos minus prevPos is this frame's movement; on release Direction is reset.
        if (Input.GetMouseButtonDown(0))
        {
            currentPos = Input.mousePosition;
            prevPos = currentPos;
        }

        if (Input.GetMouseButton(0))
        {
            prevPos = currentPos;
            currentPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            prevPos = currentPos;
            Direction = Vector3.zero;
        }

    }
    //判断方向
    void UpdateController()
    {
        // Turns the screen-space drag delta into a ground-plane vector, with vertical screen
        // movement becoming z, and adds it to Direction. Example: a 50-pixel upward drag adds (0,
        // 0, 0.5) with sensitivity 0.01.
        Vector3 controllerPos = currentPos - prevPos;
        controllerPos.z = controllerPos.y;
        controllerPos.y = 0;
        Direction += controllerPos * sensitivity;
    }
    /// <summary>
    /// The setter clamps the accumulated direction to length 1, so long drags only change its
    /// heading.
    /// </summary>
    public Vector3 Direction
    {
        get { return direction; }
        protected set
        {
            direction = value;
            if (direction.magnitude > 1)
                direction = direction.normalized;
        }
    }
    #endregion
    /// <summary>
    /// Per frame it does the following in order. The magnet box follows the sphere and the skin
    /// turns toward the drag direction. Gameover may push the player forward. Processing stops if
    /// overGame is 2 or time is paused. Otherwise progress and the finish are checked, the player
    /// and camera move, and if not ending, the drag positions the ball.
    /// </summary>
    void Update()
    {
        // The magnet collider is separate from the sphere and is moved onto it every frame.
        box.transform.position = gameObject.transform.Find("Sphere").gameObject.transform.position;
        Vector3 mouseScreen = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
        cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(mouseScreen);
        #region 鼠标滑动判断方向
        UpdateMousePosition();

        UpdateController();

        Vector3 target = Direction;
        target.x = Mathf.Abs(target.x) * target.x;
        target.y = Mathf.Abs(target.y) * target.y;

        if (target.magnitude > 0)
        {
            Quaternion currentRotation = Quaternion.LookRotation(
                    Vector3.Slerp(transform.Find("Sphere/pifu").transform.forward, target, 0.1f), Vector3.up);
        }
        // The skin model faces the accumulated drag direction; a zero direction leaves it looking
        // at its own position.
        transform.Find("Sphere/pifu").transform.LookAt(transform.Find("Sphere/pifu").transform.position + direction);
        #endregion
        if(Gameover)
        {
            gameObject.transform.Translate(new Vector3(0, 0, speed));
        }
        


        // overGame 2 covers both death and post-finish, and timeScale 0 covers pause; in either
        // case no input or forward motion is processed, apart from the Gameover push above.
        if (overGame == 2|| Time.timeScale == 0 )
        {
            return;
        }
        if (!isGame)
        {

            if (Input.GetMouseButtonDown(0))
            {
                if (AndroidManager.GetIconCount() >= 4)
                {
                    // Before the run starts, a press in the bottom band is ignored, which leaves
                    // room for on-screen buttons. The band is 234 or 104 pixels of a 1136-pixel
                    // reference height, scaled with integer maths: at height 1920 the 234 band is
                    // 234*1920/1136 = 395 pixels. Only the press frame returns early.
                    if (Input.mousePosition.y < 234 * Screen.height / 1136)
                    {
                        return;
                    }
                }
                else
                {
                    if (Input.mousePosition.y < 104 * Screen.height / 1136)
                    {
                        return;
                    }
                }

            }

        }
        if (isGame)
        {

            // Progress is the ball's z between the start and finish markers as an integer percent.
            // Example: startZ 0, finishZ 200, ball z 50 gives 25.
            EventManager.GetInstance.DispatchEvent("GamePer", ((int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100)));
            // The integer percent is compared with 0.1, so the power-up timers start once progress
            // reaches 1 %.
            if (((int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100))>0.1f)
            {
                TimeDiamod();
            }
            if (((int)(((ball.position.z - startZ) / (finishZ - startZ)) * 100)) >= 100 && !IsFinish)
            {
                Debug.Log("到达终点");
                int level = PlayerPrefs.GetInt("Level", 1);
                ADManager.Instance.TJCustomEvent("shqq" + PlayerPrefs.GetInt("Level", 1), "success");
                // Below the maximum level the next level is saved; at the maximum a random level
                // from 10 to 90 is saved instead.
                if (level < FightUI.maxLevel)
                {
                    PlayerPrefs.SetInt("Level", level + 1);
                    level++;
                }
                else
                {
                    int tempLevel = UnityEngine.Random.Range(10, 91);
                    PlayerPrefs.SetInt("Level", tempLevel);
                }
                // IsFinish keeps this block to a single run, which switches on the finish effects
                // and speed 0.3 and cancels the power-up flags.
                IsFinish = true;
                DestinationEff.SetActive(true);
                SprintZD.SetActive(true);
                SaveBallAudio.Instance.PlayAudioSpeed();
                speed = 0.3f;
                SaveDataManager.Instance.DiamondUIMagnet = false;
                SaveDataManager.Instance.DiamoondUISprint = false;
            }
            // Player and camera rig advance together by speed each frame, keeping their z gap
            // constant.
            gameObject.transform.Translate(new Vector3(0, 0, speed));
            cameraParent.transform.Translate(new Vector3(0, 0, speed));
            // This check uses the unrounded percentage, so it fires just beyond 100, once, because
            // overGame becomes 1.
            if (((ball.position.z - startZ) / (finishZ - startZ)) * 100 > 100 && overGame == 0)
            {
                overGame = 1;
                Timers.inst.Add(1.5f, 1, stopBall);
            }
        }

        if (overGame == 1)
        {
            return;
        }

        // After the first swipe, each new press re-anchors the ball: offset is the gap between the
        // ball and the touch point at the ball's screen depth, so the ball does not jump to the
        // finger.
        if (Input.GetMouseButtonDown(0))
        {
            Debug.Log("按下");
            StartPos = Input.mousePosition;
            if (StartMove)
            {
                Debug.Log("{+++++++++++++++++++}");
                isClick = true;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }

        }
        if (Input.GetMouseButton(0))
        {
            FinishPos = Input.mousePosition;
            // The first drag longer than about 14 pixels (squared distance 200) starts the run
            // after 0.2 s, unless the skin screen is open, and anchors the ball like a later
            // press.
            if ((FinishPos - StartPos).sqrMagnitude > 200&&(!StartMove)&&(!SaveDataManager.Instance.SaveIsSkin))
            {
                Debug.Log("滑动");
                StartMove = true;
                Invoke("begin", 0.2f);
                isClick = true;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }
           
        }

        if (isClick)
        {
            Vector3 ma = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
            Vector3 mousePosition = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(ma);

            // The ball's x follows the finger's world x plus the anchor offset.
            finalX = (mousePosition + offset).x;

            // Ahead of local z 0 the ball is limited to ±4.5. Behind it the limit narrows with z:
            // at z -4.19 it is 4.3 - 4.19*0.65/4.5, about 3.69. The z used here comes from the
            // previous frame's finalZ, which is reassigned below.
            if (oriZ + finalZ * 1.5f > 0)
            {
                if (finalX > 4.5f)
                {

                    isOutLine = true;
                    finalX = 4.5f;
                }
                if (finalX < -4.5f)
                {

                    isOutLine = true;
                    finalX = -4.5f;
                }
            }
            else
            {
                if (finalX > 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {

                    isOutLine = true;
                    finalX = 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
                if (finalX < -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {

                    isOutLine = true;
                    finalX = -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
            }
            // The finger's world y becomes forward movement, scaled by 1.5 from the anchored z.
            finalZ = (mousePosition + offset).y;
            movePos.x = finalX;
            movePos.y = 0;
            movePos.z = oriZ + finalZ * 1.5f;
            // Local z is clamped to the range from -4.19 to 19.68.
            movePos.z = (movePos.z < -4.19f ? -4.19f : movePos.z);
            movePos.z = (movePos.z > 19.68f ? 19.68f : movePos.z);
            ball.localPosition = movePos;

            // After a clamp, the anchor is reset at the clamped position so reversing the drag
            // moves the ball at once.
            if (isOutLine)
            {
                isOutLine = false;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {

            isClick = false;
        }


    }
    /// <summary>
    /// Set once the power-up timers have been started; nothing in this class clears it.
    /// </summary>
    bool TimeDiamondUI;
    float StartFloat;
    float StartFloatSprint;
    /// <summary>
    /// Starts the magnet and sprint countdowns if those power-ups were bought; InvokeRepeating with
    /// a zero delay gives the first tick immediately.
    /// </summary>
    private void TimeDiamod()
    {
        if(TimeDiamondUI==false)
        {
            TimeDiamondUI = true;

            if (SaveDataManager.Instance.DiamondUIMagnet == true)
            {
                SetXiFuCar(3.24f);

                InvokeRepeating("StartTime", 0, 1);
            }
            if (SaveDataManager.Instance.DiamoondUISprint==true)
            {

                InvokeRepeating("StartTimeSprint",0, 1);
            }


        }
        
    }
    /// <summary>
    /// Exactly 3.24 enlarges the magnet collider and shows its effect; any other value sets that
    /// radius and hides the effect.
    /// </summary>
    private void SetXiFuCar(float value)
    {
        if(value==3.24f)
        {
            gameObject.transform.Find("box").GetComponent<CapsuleCollider>().radius = value;
            gameObject.transform.Find("box").Find("xifu").gameObject.SetActive(true);

        }
        else
        {
            Debug.Log("关闭吸取特效");
            gameObject.transform.Find("box").GetComponent<CapsuleCollider>().radius = value;
            gameObject.transform.Find("box").Find("xifu").gameObject.SetActive(false);
        }
        
    }
    /// <summary>
    /// Counts the magnet time down once per second and reports it. Example: starting at 3, it sends
    /// 2, 1, 0, then "false", and shrinks the collider back to 0.66.
    /// </summary>
    private void  StartTime()
    {
        StartFloat--;
        Debug.Log(StartFloat+"<<<<<<<<<<<>>>>>>");
        EventManager.GetInstance.DispatchEvent("DiamondUITime", StartFloat);
        if (StartFloat <= 0)
        {
            EventManager.GetInstance.DispatchEvent("DiamondUITime","false");

            CancelInvoke("StartTime");
            SetXiFuCar(0.66f);
        }
    }
    /// <summary>
    /// Each tick sets speed 0.25 and invincibility, then counts down. Once the remainder is at most
    /// half of TimeSprint, speed drops to 0.18 on that tick. At 0 everything returns to normal
    /// speed. Example: TimeSprint 6 gives 0.25 for remainders 5 and 4, and 0.18 for 3, 2 and 1.
    /// </summary>
    private void StartTimeSprint()
    {
        SaveDataManager.Instance.PlayerInvincible = true;
        speed = 0.25f;
        Sprint.SetActive(true);
        if(SuDuXian)
        {
            SuDuXian.SetActive(true);

        }
        StartFloatSprint--;
        EventManager.GetInstance.DispatchEvent("DiamondUISprint", StartFloatSprint);
        if(SaveDataManager.Instance.TimeSprint/2>= StartFloatSprint )
        {
            if(speed>0.14f)
            {
                speed -= 0.07f;
            }
           
        }
        // Ending restores the normal speed of 0.07, hides the sprint visuals and stops the
        // repeating call.
        if (StartFloatSprint <= 0)
        {
            speed = 0.07f;
            Sprint.SetActive(false);
            if (SuDuXian)
            {
                SuDuXian.SetActive(false);

            }
            SaveDataManager.Instance.PlayerInvincible = false;
            EventManager.GetInstance.DispatchEvent("DiamondUISprint","false");
            CancelInvoke("StartTimeSprint");
        }
    }
    /// <summary>
    /// Called 0.2 s after the first swipe; it starts forward motion and sets the magnet collider to
    /// its normal radius.
    /// </summary>
    private void begin()
    {
        isGame = true;
        EventManager.GetInstance.DispatchEvent("GameBegin");
        
        SetXiFuCar(0.66f);

    }
    /// <summary>
    /// Stops the post-finish forward push that stopBall began.
    /// </summary>
    private void onSuccess(object param)
    {
        Gameover = false;


    }
}
