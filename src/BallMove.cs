/*
 * Drives the player ball of a tile-painting maze. Each swipe method (LeftMove, RightMove, UpMove,
 * DownMove) raycasts to the next obstacle, tweens the ball to the cell before it, and paints the
 * tiles it crosses through changeColor and JudegeUsed. When the move ends, TouchWall plays a
 * squash-and-rebound and StepDetection spends one step, which can open the rebirth or fail screen;
 * painting every tile in GameManager_QQCMG.Gobj starts the win bounce instead. Update watches
 * whether the ball has stayed still and, after reachTime, starts a looping idle bounce that the
 * next move cancels by clearing all DOTween tweens. The pause, continue, win and rebirth methods
 * switch UI, time scale and camera framing, and use ismoving to block input.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using Lidgren.Network;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using System;
using UNToolsDll;

public class BallMove : MonoBehaviour
{
    /// <summary>
    /// Filled in Start from GameManager_QQCMG.currentcolor; the painting code reads that manager
    /// field directly rather than this copy.
    /// </summary>
    public Color currnetcolor; //小球图标变颜色的颜色
    /// <summary>
    /// Set in Awake; the last BallMove to wake overwrites it.
    /// </summary>
    public static BallMove Instance;
    private GameObject ballTail;

    private Rigidbody rb; //小球的刚体组件
    
    /// <summary>
    /// Set when Update starts PrePingPong, so the bounce starts only once per still period;
    /// CancelBallPingPong clears it.
    /// </summary>
    private bool isPlayPingPong;//是否播放小球乒乓的动画
    private float ballStayTimer;//小球玩家输入停止时的计时器，踩到墙之后计时器自动清零
    private bool isTouchWall;//是否触壁，触壁的话自动清零计时器
    public Vector3 hitGameObjPos;//射线碰撞到的物体的坐标
    [HideInInspector]
    public bool ismoving = false;
    private float hitScale = 0.7f;
    private float hitScaleZ = 0.7f;
    private float hitTimeInterval = 0.12f;
    private float executeBallStayTime = 50;
    public float distacem;
    private Vector3 lastMousePos;
    private Vector3 curMousePos;
    private float stayTime = 0; //小球侦测长按
    /// <summary>
    /// Starts as up, which no direction method tests against, so the first swipe in any direction
    /// is accepted. TouchWall then sets it to the direction just travelled, which refuses an
    /// immediate repeat into the same wall.
    /// </summary>
    private Vector3 lastMovePos = Vector3.up;//小球最后移动的方向

    private float reachTime = 0.3f;//多长时间触发乒乓动作
    private float ballScaleUp = 0.3f;//乒乓时小球变大时间
    private float ballOriScale = 0.9f; //小球的初始尺寸
    private float colorDelay = 0.002f;// 小球涂色延迟
    /// <summary>
    /// Move time is distacem / ballSpeed, so with 40 a run of 8 units takes 0.2 seconds; a larger
    /// value gives a shorter move.
    /// </summary>
    int ballSpeed = 40; //小球棋子速度越大越慢
    /// <summary>
    /// Set by stayTimer once the ball has kept the same position for reachTime seconds.
    /// </summary>
    private bool isCanPingPong;//能乒乓，比如小球状态切换的时候，及游戏开始的时候

    private CapsuleCollider capsuleCollider;
    //协程变量
    IEnumerator moveCor; //小球移动协程

    /// <summary>
    /// Saved by GamePause before it reframes the camera, and put back by GameContinue and
    /// ShowGameUI.
    /// </summary>
    private Vector3 camCurPos;//摄像机位置
    /// <summary>
    /// Accumulated by Update, one degree per frame on x and y, to spin the first child for certain
    /// item values.
    /// </summary>
    private float localAngX;
    private float localAngY;
    private float localAngZ;
    [HideInInspector]
    public Tweener tweener;
    /// <summary>
    /// Its only entry is the ad placement used for the rebirth offer; every event name in initEvent
    /// and removeEvent is built from it plus a suffix.
    /// </summary>
    private string[] AdNames = new string[]{"level_fail_mfzs"}; 
    /// <summary>
    /// Consumed in StepDetection, where a true value is reset before the rebirth screen opens.
    /// </summary>
    private bool isRebirthReady;//小红车免费广告是否ok

    /// <summary>
    /// Asks ADManager whether the placement is loaded; the answer arrives as one of the
    /// _ready_success or _ready_fail events registered in initEvent. The para argument is ignored.
    /// </summary>
    private void IsAdready(object para)
    {
        ADManager.Instance.IsAdReady(AdNames[0]);
    }

    /// <summary>
    /// Registers the four ad callbacks under event names formed as placement name plus suffix; for
    /// example, the ready-success event is AdNames[0] followed by _ready_success.
    /// </summary>
    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", new Event_CallBack(home_mfzs_check_success));
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", new Event_CallBack(home_mfzs_check_fail));
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", new Event_CallBack(home_mfzs_watch_success));
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", new Event_CallBack(home_mfzs_watch_fail));
    }

    /// <summary>
    /// Unregisters the same four names with new delegates for the same methods. StepDetection calls
    /// it once the step budget runs out on an unfinished level.
    /// </summary>
    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", new Event_CallBack(home_mfzs_check_success));
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", new Event_CallBack(home_mfzs_check_fail));
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", new Event_CallBack(home_mfzs_watch_success));
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", new Event_CallBack(home_mfzs_watch_fail));
    }


    private void home_mfzs_check_success(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_success");
        // Lets the next out-of-steps check offer the rebirth screen instead of failing.
        isRebirthReady = true;
    }

    private void home_mfzs_check_fail(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_fail");
        isRebirthReady = false;
    }

    private void home_mfzs_watch_success(object _data)
    {
        // Counts completed rewarded views in PlayerPrefs, starting from 0 when the key is absent.
        PlayerPrefs.SetInt("watchAwardNum", PlayerPrefs.GetInt("watchAwardNum", 0) + 1);
    }

    private static void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
    }

    // Use this for initialization
    void Awake()
    {
        // Publishes this ball as the static instance before any Start runs.
        Instance = this;
        gameObject.AddComponent<Rigidbody>();//兼容老版关卡没有rigidbody
        // GetComponent fetches the body whether it was just added or was already on the object.
        rb = gameObject.GetComponent<Rigidbody>();
        // Kinematic, so the body is moved only by tweens and MovePosition, not by collisions.
        rb.isKinematic = true;//用以不受重力影响
        rb.useGravity = false;//不受重力影响
    }

    // Use this for initialization
    void Start()
    {
        // Lifts the camera rig to a fixed height and depth, keeping its x.
        var cameraAdd = GameObject.Find("CameraParent");
        cameraAdd.transform.position = new Vector3(cameraAdd.transform.position.x, 1.5f, -0.2f);
        currnetcolor = GameObject.FindObjectOfType<GameManager_QQCMG>().currentcolor;
        // The trail prefab instance is parented to the ball at its centre, so it follows every
        // move.
        ballTail = GameObject.Instantiate(GameObject.FindObjectOfType<GameManager_QQCMG>().ballTrail);
        ballTail.transform.SetParent(transform);
        ballTail.transform.localPosition = Vector3.zero;
        lastMousePos = gameObject.transform.position;
        gameObject.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        // Unity names a spawned copy after its prefab plus (Clone); this lookup finds the trail to
        // match the ball's starting scale, and OpenOrCloseTrail relies on the same name.
        if (GameObject.Find(GameObject.FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)")!= null)
        {
            GameObject.Find(GameObject.FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)").gameObject.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        }
        // Listeners are registered before the readiness query, so a reply raised during the query
        // is handled.
        initEvent();
        IsAdready(null);
    }
    /// <summary>
    /// Starts a move to the left unless the last wall hit was to the left, a move is already
    /// running, or the game is not in the PLAYING state. Once itemClick reaches
    /// intCrystalBallTotal, the ball is tipped 270 degrees on x as well as turned to face the
    /// direction. Any idle bounce is cancelled first so its looping tweens do not fight the move.
    /// </summary>
    public void LeftMove()
    {
        if(lastMovePos == Vector3.left)
        {
            return;
        }
        if (!ismoving && GameManager_QQCMG.GameState == (int)(ResultState_QQCMG.PLAYING))
        {
            if(GameManager_QQCMG.itemClick >= GameManager_QQCMG.intCrystalBallTotal)
            {
                transform.localEulerAngles = new Vector3(270,270,0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 270, 0);
            }
            CancelBallPingPong();
            moveCor = Move1(Vector3.left);
            StartCoroutine(moveCor);
        }
    }

    /// <summary>
    /// Same checks as LeftMove, with a facing of 90 degrees on y.
    /// </summary>
    public void RightMove()
    {
        if (lastMovePos == Vector3.right)
        {
            return;
        }
        if (!ismoving && GameManager_QQCMG.GameState == (int)(ResultState_QQCMG.PLAYING))
        {
            if (GameManager_QQCMG.itemClick >= GameManager_QQCMG.intCrystalBallTotal)
            {
                transform.localEulerAngles = new Vector3(270, 90, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 90, 0);
            }
            CancelBallPingPong();
            moveCor = Move1(Vector3.right);
            StartCoroutine(moveCor);
        }
    }

    /// <summary>
    /// Same as the other moves, for forward (+z). On level 0 it also closes the guide overlay, even
    /// when the move itself is then refused.
    /// </summary>
    public void UpMove()
    {
        if (lastMovePos == Vector3.forward)
        {
            return;
        }
        if(PlayerPrefs.GetInt("LevelQQCMG")==0)
        {
            GuideUI_QQCMG.Instance().Close();
        }
        if (!ismoving && GameManager_QQCMG.GameState == (int)(ResultState_QQCMG.PLAYING))
        {
            if (GameManager_QQCMG.itemClick >= GameManager_QQCMG.intCrystalBallTotal)
            {
                transform.localEulerAngles = new Vector3(270, 0, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            CancelBallPingPong();
            moveCor = Move1(Vector3.forward);
            StartCoroutine(moveCor);
        }
    }
       
    /// <summary>
    /// Same as LeftMove for back (-z), facing 180 degrees on y.
    /// </summary>
    public void DownMove()
    {
        if (lastMovePos == Vector3.back)
        {
            return;
        }
        if (!ismoving && GameManager_QQCMG.GameState == (int)(ResultState_QQCMG.PLAYING))
        {
            if (GameManager_QQCMG.itemClick >= GameManager_QQCMG.intCrystalBallTotal)
            {
                transform.localEulerAngles = new Vector3(270, 180, 0);
            }
            else
            {
                transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            CancelBallPingPong();
            moveCor = Move1(Vector3.back);
            StartCoroutine(moveCor);
        }
    }
    /// <summary>
    /// 取消小球的乒乓动作
    /// </summary>
    private void CancelBallPingPong()
    {
        // Shows the trail again, which PrePingPong hid.
        OpenOrCloseTrail(true);
        // Clears every DOTween tween in the game, not only this ball's, which stops the endless
        // bounce loops.
        DG.Tweening.DOTween.Clear(true);
        DG.Tweening.DOTween.defaultAutoKill = true;
        // Puts the ball back at height 0.25 and its base scale, since the bounce may have left it
        // in the air and stretched.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0.25f, gameObject.transform.position.z);
        gameObject.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        isPlayPingPong = false;
    }
    /// <summary>
    /// 用来检测玩家是否长按
    /// </summary>
    private void stayTimer()
    {
        // Despite the names, both fields hold the ball's position one frame apart, so equality
        // means the ball has not moved since the last frame. For example, after still frames
        // totalling 0.3 s, stayTime reaches reachTime and isCanPingPong turns on; any change in
        // position resets both.
        lastMousePos = curMousePos;
        curMousePos = gameObject.transform.position;
        if(curMousePos == lastMousePos)
        {
            stayTime += Time.deltaTime;
            if(stayTime >= reachTime)
            {
                isCanPingPong = true;
            }
        }
        else
        {
            stayTime = 0;
            isCanPingPong = false;
        }
    }

    /// <summary>
    /// Counts the Gobj entries that checkPathCube has marked as hited.
    /// </summary>
    private int num = 0;
    /// <summary>
    /// Marks every Gobj tile whose centre is within 0.95 of the ball as hited, counting each tile
    /// only the first time. When all but one are counted (num &gt;= Count - 1), it calls
    /// GetLastNotCol; with 20 tiles, that happens at the 19th.
    /// </summary>
    private void checkPathCube()
    {
        for (int i = 0; i < GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj.Count; i++)
        {
            if (Vector3.Distance(transform.position, GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj[i].transform.position) < 0.95f)
            {
                if (!GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.GetComponent<Script>().hited)
                {
                    GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.GetComponent<Script>().hited = true;
                    num++;
                    if (num >= GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj.Count-1)
                    {
                        GetLastNotCol();
                    }
                }
            }
        }
    }
    /// <summary>
    /// For each index below Gobj.Count, adds a trigger BoxCollider sized 1 by 2 by 1 to the
    /// pathGameObjects entry at that index, if that entry's parent Script is not yet hited.
    /// </summary>
    private void GetLastNotCol()
    {
        for (int i = 0; i < GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj.Count; i++)
        {
            if (!GameObject.FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.parent.GetComponent<Script>().hited)
            {
                GameObject.FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].AddComponent<BoxCollider>();
                BoxCollider BC = GameObject.FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].GetComponent<BoxCollider>();
                BC.size = new Vector3(1f, 2f, 1f);
                BC.isTrigger = true;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // While a move runs, pins y to 0 and scale to the base size, undoing any leftover bounce
        // or squash.
        if (ismoving) {
            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        }

        // Runs every frame, so stayTime accumulates real frame time.
        stayTimer();
        // isPlayPingPong makes this start the idle bounce only once, until CancelBallPingPong
        // clears it.
        if (!isPlayPingPong && isCanPingPong)
        {
            isPlayPingPong = true;
            StartCoroutine(PrePingPong());
        }
        // For item values 5, 6, 7, 8, 10, 11 and 14, the first child spins one degree per frame on
        // x and y, so at 60 frames a second it turns 60 degrees a second.
        if(GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11 || GameManager_QQCMG.itemClick == 14)
        {
            localAngX = localAngX + 1;
            localAngY = localAngY + 1;
            transform.GetChild(0).transform.localEulerAngles = new Vector3(localAngX, localAngY, gameObject.transform.localEulerAngles.z);
        }
    }
    void judegeScriptState()
    {
        int count = GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj.Count;
    }
    //移动另一种写法
    public IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds)
    {
        // Moves the object's Rigidbody from its current position to end by linear interpolation
        // over the given seconds, one MovePosition per frame. It then sets end exactly, because
        // the last loop fraction is below 1; for example, with 0.5 seconds and half of that
        // elapsed, the body is at the midpoint. With seconds of 0 or less, the loop is skipped and
        // only the final MovePosition runs.
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds)
        {
            objectToMove.transform.GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(startingPos, end, (elapsedTime / seconds)));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        objectToMove.transform.GetComponent<Rigidbody>().MovePosition(end);
    }

    /// <summary>
    /// Runs from the move tween's OnComplete. It spends a step, records dir so the same direction
    /// is refused next, and plays three parallel sequences of four hitTimeInterval steps, 0.48 s in
    /// total. The root squashes to z 0.5 and back, then 0.8 and back; the chosen child squashes
    /// along the travel axis; and the position jolts past the stop point and settles.
    /// </summary>
    private void TouchWall(Vector3 dir)
    {
        // Step accounting happens first; if it opens the fail or rebirth screen, the squash still
        // plays.
        StepDetection ();
        isTouchWall = true;
        lastMovePos = dir;
        Sequence s1 = DOTween.Sequence();
        Sequence s2 = DOTween.Sequence();
        Sequence s3 = DOTween.Sequence();
        // The position at impact is the rest point that every jolt returns to.
        Vector3 tmpvec = gameObject.transform.position;
        if (dir == Vector3.left)
        {
            // ballChild picks which child gets squashed: child 1 for items 5, 6, 7, 8, 10, 11 and
            // 14, child 0 otherwise. It is a static, so other scripts see the last choice.
            if(GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11 || GameManager_QQCMG.itemClick == 14)
            {
                GameManager_QQCMG.ballChild = 1;
            }
            else
            {
                GameManager_QQCMG.ballChild = 0;
            }
            s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.8f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));
            s2.Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(0.8f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));
            // Left jolt: x goes 0.32 beyond the stop, back, then 0.08 beyond and back; stopping at
            // x 2, it goes 1.68, 2, 1.92, 2.
            s3.Append(gameObject.transform.DOLocalMoveX(tmpvec.x - 0.32f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveX(tmpvec.x, hitTimeInterval))
                .Append(gameObject.transform.DOLocalMoveX(tmpvec.x - 0.08f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveX(tmpvec.x, hitTimeInterval));
        }
        else if (dir == Vector3.right)
        {
            if (GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11 
                || GameManager_QQCMG.itemClick == 14)
            {
                GameManager_QQCMG.ballChild = 1;
            }
            else
            {
                GameManager_QQCMG.ballChild = 0;
            }
            s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.8f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));
            s2.Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(0.8f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));
            // The right jolt overshoots by 0.4 instead of 0.32, then by 0.08.
            s3.Append(gameObject.transform.DOLocalMoveX(tmpvec.x + 0.4f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveX(tmpvec.x, hitTimeInterval))
                .Append(gameObject.transform.DOLocalMoveX(tmpvec.x + 0.08f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveX(tmpvec.x, hitTimeInterval));
        }
        else if (dir == Vector3.forward)
        {
            if (GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11 
                || GameManager_QQCMG.itemClick == 14)
            {
                GameManager_QQCMG.ballChild = 1;
            }
            else
            {
                GameManager_QQCMG.ballChild = 0;
            }
            s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.8f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));
            // Forward and back squash the child on y instead of x.
            s2.Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, 0.5f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, 0.8f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale , ballOriScale, ballOriScale), hitTimeInterval));
            // The forward overshoot along z is 0.4, then 0.08.
            s3.Append(gameObject.transform.DOLocalMoveZ(tmpvec.z + 0.4f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveZ(tmpvec.z, hitTimeInterval))
                .Append(gameObject.transform.DOLocalMoveZ(tmpvec.z + 0.08f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveZ(tmpvec.z, hitTimeInterval));
        }
        else if (dir == Vector3.back)
        {
            if (GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11 
                || GameManager_QQCMG.itemClick == 14)
            {
                GameManager_QQCMG.ballChild = 1;
            }
            else
            {
                GameManager_QQCMG.ballChild = 0;
            }
            s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.8f), hitTimeInterval)).Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));
            s2.Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, 0.5f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval))
                .Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, 0.8f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(GameManager_QQCMG.ballChild).transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));
            // The back overshoot along z is 0.32, then 0.08.
            s3.Append(gameObject.transform.DOLocalMoveZ(tmpvec.z - 0.32f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveZ(tmpvec.z, hitTimeInterval))
                .Append(gameObject.transform.DOLocalMoveZ(tmpvec.z - 0.08f, hitTimeInterval)).Append(gameObject.transform.DOLocalMoveZ(tmpvec.z, hitTimeInterval));
        }
    }

    /// <summary>
    /// Starts the endless idle bounce after the ball has stood still. After a 0.1 s wait, the
    /// coroutine stops if a move has set ismoving by then.
    /// </summary>
    public IEnumerator PrePingPong()
    {
        yield return new WaitForSeconds(0.1f);
        if (ismoving)
        {
            yield break;
        }
        Debug.Log("PrePingPongPrePingPong");
        Sequence s1 = DOTween.Sequence();
        Sequence s2 = DOTween.Sequence();

        // Past the crystal threshold, only the spinning-item values get the stretch loops; other
        // items get just the vertical bounce below.
        if (GameManager_QQCMG.itemClick >= GameManager_QQCMG.intCrystalBallTotal)
        {
            if (GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11
                 || GameManager_QQCMG.itemClick == 14)
            {
                // Each loop alternates wide-and-flat (1.1, 1.1, 0.5) with narrow-and-tall (0.8,
                // 0.8, 1.1) every ballScaleUp seconds, and SetLoops(-1) repeats it until DOTween
                // is cleared.
                s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.DOScale(new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
                s2.Append(gameObject.transform.GetChild(1).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.GetChild(1).transform.DOScale(new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
            }
        }
        else
        {
            // Below the threshold, the root flattens on y instead of z, while child 0 keeps the z
            // pattern.
            s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, 0.5f, ballOriScale + 0.2f), ballScaleUp)).Append(gameObject.transform.DOScale(new Vector3(0.8f, ballOriScale + 0.2f, 0.8f), ballScaleUp)).SetLoops(-1);
            s2.Append(gameObject.transform.GetChild(0).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.GetChild(0).transform.DOScale(new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
        }
        Sequence s3 = DOTween.Sequence();
        // Vertical bounce: up to y 0.9 in 0.3 s, down to -0.25 in 0.3 s, linear and endless.
        s3.Append(gameObject.transform.DOMoveY(0.9f, ballScaleUp)).Append(gameObject.transform.DOMoveY(-0.25f, 0.3f)).SetEase(Ease.Linear).SetLoops(-1);
        // The trail is hidden while bouncing; CancelBallPingPong shows it again.
        OpenOrCloseTrail(false);

    }

    /// <summary>
    /// Same toggle as OpenOrCloseTrail, but after one second of scaled time, so with timeScale at 0
    /// it does not complete until time resumes.
    /// </summary>
    public IEnumerator EOpenOrCloseTrail(bool isOpen)
    {
        yield return new WaitForSeconds(1f);
        var stailTrans = GameObject.Find(GameObject.FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)").transform;
        if (stailTrans != null)
        {
            if (stailTrans.Find("tuowei") != null)
            {
                stailTrans.Find("tuowei").gameObject.SetActive(isOpen);
            }
            if (stailTrans.Find("tuowei (1)") != null)
            {
                stailTrans.Find("tuowei (1)").gameObject.SetActive(isOpen);
            }
            if (stailTrans.Find("di") != null)
            {
                stailTrans.Find("di").gameObject.SetActive(isOpen);
            }
        }
    }
    /// <summary>
    /// Finds the trail copy by prefab name plus (Clone) and sets its tuowei, tuowei (1) and di
    /// children active or inactive, skipping any child that is absent.
    /// </summary>
    void OpenOrCloseTrail(bool isOpen)
    {
        var stailTrans = GameObject.Find(GameObject.FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)").transform;
        if (stailTrans != null)
        {
            if (stailTrans.Find("tuowei") != null)
            {
                stailTrans.Find("tuowei").gameObject.SetActive(isOpen);
            }
            if (stailTrans.Find("tuowei (1)") != null)
            {
                stailTrans.Find("tuowei (1)").gameObject.SetActive(isOpen);
            }
            if (stailTrans.Find("di") != null)
            {
                stailTrans.Find("di").gameObject.SetActive(isOpen);
            }
        }
    }
    /// <summary>
    /// Win-time version of PrePingPong, with no wait or moving check. The test itemClick &gt; total
    /// - 1 is the same as &gt;= for integers, and the trail is hidden one second later through
    /// EOpenOrCloseTrail. JudegeUsed calls it after the last tile is painted, right after clearing
    /// DOTween.
    /// </summary>
    public void PingPongBall()
    {
        Sequence s1 = DOTween.Sequence();
        Sequence s2 = DOTween.Sequence();
        Debug.Log("GameManager_QQCMG.itemClick 11111111111111" + GameManager_QQCMG.itemClick);
        if (GameManager_QQCMG.itemClick > GameManager_QQCMG.intCrystalBallTotal -1)
        {
            if (GameManager_QQCMG.itemClick == 8 || GameManager_QQCMG.itemClick == 5 || GameManager_QQCMG.itemClick == 6 || GameManager_QQCMG.itemClick == 7 || GameManager_QQCMG.itemClick == 10 || GameManager_QQCMG.itemClick == 11 
                || GameManager_QQCMG.itemClick == 14)
            {
                s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.DOScale(new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
                s2.Append(gameObject.transform.GetChild(1).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.GetChild(1).transform.DOScale(new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
            }
        }
        else
        {
            s1.Append(gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, 0.5f, ballOriScale + 0.2f), ballScaleUp)).Append(gameObject.transform.DOScale(new Vector3(0.8f, ballOriScale + 0.2f, 0.8f), ballScaleUp)).SetLoops(-1);
            s2.Append(gameObject.transform.GetChild(0).transform.DOScale(new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.GetChild(0).transform.DOScale(new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);
        }
        Sequence s3 = DOTween.Sequence();
        s3.Append(gameObject.transform.DOMoveY(0.9f, ballScaleUp)).Append(gameObject.transform.DOMoveY(-0.25f, 0.3f)).SetEase(Ease.Linear).SetLoops(-1);
        StartCoroutine(EOpenOrCloseTrail(false));

    }

    /// <summary>
    /// Resumes play from the rebirth offer: restores time, shows the game UI, reinitialises the
    /// step data with true and reopens input.
    /// </summary>
    public void GameContinueAndAddFiveStep()
    {
        Time.timeScale = 1;
        UIManager_QQCMG uiManager = GameObject.FindObjectOfType<UIManager_QQCMG>();
        uiManager.showGameUI(null);
        uiManager.GetGameUI().InitStepDataAndShow(true); // 添加
        ismoving = false;
    }

    /// <summary>
    /// Restart path: closes the yuans ad, restores the camera saved by GamePause, reinitialises the
    /// step data with false and reloads the scene through the game UI.
    /// </summary>
    public void ShowGameUI()
    {
        ADManager.Instance.CloseAd("yuans");
        Time.timeScale = 1;
        GameObject.Find("CameraParent").transform.position = camCurPos;
        UIManager_QQCMG uiManager = GameObject.FindObjectOfType<UIManager_QQCMG>();
        uiManager.GetGameUI().InitStepDataAndShow(false); // 添加
        uiManager.GetGameUI().ReLoadScene();
        ismoving = false;
    }

    /// <summary>
    /// Restores time and replaces all UI with the rebirth screen; StepDetection calls it when the
    /// rebirth ad is ready.
    /// </summary>
    public void ShowRebirthUI()
    {
        Time.timeScale = 1;
        UIManager_QQCMG uiManager = GameObject.FindObjectOfType<UIManager_QQCMG>();
        uiManager.disposeAll();
        uiManager.showRebirthUI(null);
    }
    /// <summary>
    /// Restores time, replaces all UI with the main menu and clears ismoving.
    /// </summary>
    public void ReturnMain()
    {
        Time.timeScale = 1;
        UIManager_QQCMG uiManager = GameObject.FindObjectOfType<UIManager_QQCMG>();
        uiManager.disposeAll();
        uiManager.showMainUI(null);
        ismoving = false;
    }
    /// <summary>
    /// Undoes GamePause: time resumes, the first child of the object named GameObject goes back to
    /// a scale of 50 on x and 100 on z, the camera returns to camCurPos, and input reopens.
    /// </summary>
    public void GameContinue()
    {
        Time.timeScale = 1;
        var correctTranQrView = GameObject.Find("GameObject");
        correctTranQrView.transform.GetChild(0).transform.localScale = new Vector3(50, correctTranQrView.transform.GetChild(0).transform.localScale.y, 100);
        GameObject.Find("CameraParent").transform.position = camCurPos;
        UIManager_QQCMG uiManager = GameObject.FindObjectOfType<UIManager_QQCMG>();
        uiManager.disposeAll();
        uiManager.showGameUI(null);
        ismoving = false;
    }
    /// <summary>
    /// Freezes time, saves the camera position for GameContinue, moves the camera to a level-wide
    /// view and opens the pause UI. ismoving is set so swipes are ignored while paused.
    /// </summary>
    public void GamePause()
    {
        if(PlayerPrefs.GetInt("LevelQQCMG") == 0)
        {
            GuideUI_QQCMG.Instance().Close();
        }
        Time.timeScale = 0;
        GameObject correctTranQrView = GameObject.Find("GameObject");
        // Resets the first child of the object named GameObject to x 50 and z 100, keeping y; only
        // the State1 branch enlarges it.
        correctTranQrView.transform.GetChild(0).transform.localScale = new Vector3(50, correctTranQrView.transform.GetChild(0).transform.localScale.y, 100);
        GameObject cameraA = GameObject.Find("CameraParent");
        camCurPos = cameraA.transform.position;
        JudgeCam();
        // This is integer division: 2340 by 1080 gives 2 and takes the tall branch, while 1920 by
        // 1080 gives 1 and takes the other. Scenes 82 and 83 get fixed positions, and the rest
        // scale with maxZPos.
        if (Screen.height / Screen.width >= 2)
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -18.5f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -16.8f);
            }
            else
            {
                // For example, a maxZPos of -13 gives y 36.1 and z -27.5, and 0 gives y 0.1 and z
                // 0.
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, -GameManager_QQCMG.maxZPos * 36f / 13f + 0.1f, GameManager_QQCMG.maxZPos * 27.5f / 13f);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -15f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -12.7f);
            }
            else if (camState == CamState.State1)
            {
                // Levels listed in levelState1 get a fixed high view and a wider 80 by 120 scale
                // on that child, only on the non-tall branch.
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 55, -25f);
                correctTranQrView.transform.GetChild(0).transform.localScale = new Vector3(80, correctTranQrView.transform.GetChild(0).transform.localScale.y, 120);
            }
            else
            {
                // For example, a maxZPos of -13 gives y 26.1 and z -16.5.
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, -GameManager_QQCMG.maxZPos * 2f + 0.1f, GameManager_QQCMG.maxZPos * 16.5f / 13f);
            }
        }
        UIManager_QQCMG uiManager = GameObject.FindObjectOfType<UIManager_QQCMG>();
        uiManager.disposeAll();
        uiManager.showPauseUI(null);
        ismoving = true;
    }
    /// <summary>
    /// Sets camState to State1 when the active scene name is in levelState1. It never sets any
    /// other value, so once set it stays for this component's life.
    /// </summary>
    private void JudgeCam()
    {
        string curLev = SceneManager.GetActiveScene().name;
        for(int i = 0; i < levelState1.Length; i++)
        {
            if(curLev == levelState1[i])
            {
                camState = CamState.State1;
            }
        }
    }


    /// <summary>
    /// Scene names that use the State1 camera framing in GamePause and AfterWin.
    /// </summary>
    private String[] levelState1 = { "112", "118", "122", "130", "132", "136", "140", "144", "147" };

    /// <summary>
    /// Shows the result screen with the given index; StepDetection also calls it with
    /// ResultState_QQCMG.FAIL. The camera framing matches GamePause, but camCurPos is not saved
    /// here. ismoving stays set, so swipes are ignored, and isPlaying is cleared.
    /// </summary>
    public void AfterWin(int _selectIndex)
    {
        GameObject correctTranQrView = GameObject.Find("GameObject");
        correctTranQrView.transform.GetChild(0).transform.localScale = new Vector3(50, correctTranQrView.transform.GetChild(0).transform.localScale.y, 100);
        JudgeCam();
        GameObject cameraA = GameObject.Find("CameraParent");
        if (Screen.height / Screen.width >= 2)
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -18.5f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -16.8f);
            } else
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, -GameManager_QQCMG.maxZPos * 36f / 13f + 0.1f, GameManager_QQCMG.maxZPos * 27.5f / 13f);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -15f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 20, -12.7f);
            }
            else if (camState == CamState.State1)
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, 55, -25f);
                correctTranQrView.transform.GetChild(0).transform.localScale = new Vector3(80, correctTranQrView.transform.GetChild(0).transform.localScale.y, 120);
            }
            else
            {
                cameraA.transform.position = new Vector3(cameraA.transform.position.x, -GameManager_QQCMG.maxZPos * 2f + 0.1f, GameManager_QQCMG.maxZPos * 16.5f / 13f);
            }
        }
        UIManager_QQCMG uiManager = GameObject.FindObjectOfType<UIManager_QQCMG>();
        uiManager.disposeAll();
        uiManager.showWinUI(_selectIndex);
        ismoving = true;
        GameManager_QQCMG.isPlaying = false;
    }
    /// <summary>
    /// Paints child 0 of every Gobj tile with the current colour and adds one to coveredarea per
    /// tile, whether or not the tile was already painted, so each call raises coveredarea by
    /// Gobj.Count.
    /// </summary>
    public void btn_Tip()
    {
        GameManager_QQCMG gm = GameObject.FindObjectOfType<GameManager_QQCMG>();
        for (int i = 0; i < gm.Gobj.Count; i++)
        {
            gm.Gobj[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.color = GameObject.FindObjectOfType<GameManager_QQCMG>().currentcolor;

            GameObject.FindObjectOfType<GameManager_QQCMG>().coveredarea++;
        }
    }

    /// <summary>
    /// Picks one of four directions at random (Range with int bounds never returns 4) and raycasts
    /// along it, turned by the ball's rotation, storing the cell before the hit in hitGameObjPos.
    /// If the hit object is exactly one unit away along the unrotated direction, it calls btn_Tip.
    /// </summary>
    public void btn_Tip1()
    {
        Vector3 v3Dir = Vector3.forward;
        int drt = UnityEngine.Random.Range(0, 4);
        switch (drt)
        {
            case 0:
                {
                    v3Dir = Vector3.forward;
                    break;
                }
            case 1:
                {
                    v3Dir = Vector3.back;
                }
                break;
            case 2:
                {
                    v3Dir = Vector3.left;
                }
                break;
            case 3:
                {
                    v3Dir = Vector3.right;
                }
                break;
        }
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.TransformDirection(v3Dir), out hit, Mathf.Infinity))
        {
            hitGameObjPos = hit.transform.position - v3Dir;
            if (hit.transform.position - transform.position - v3Dir == Vector3.zero)
            {   
                btn_Tip();
            }
            //get length/distacem between hit object and this block.
            distacem = Vector3.Distance(hit.transform.position, transform.position);
        }
        // Snaps to whole x and z with y 0; when the ray misses, the earlier value is snapped
        // again.
        hitGameObjPos = new Vector3(Mathf.RoundToInt(hitGameObjPos.x), 0, Mathf.RoundToInt(hitGameObjPos.z));
    }

    /// <summary>
    /// Outside boss levels, spends one step and refreshes the counter, playing the low-step cue at
    /// 5 or fewer. At 0 or below with the level unfinished (both coveredarea and coveredCol under
    /// Gobj.Count), it offers rebirth if the ad is ready, otherwise ends with the FAIL result. For
    /// example, stepCount 1 becomes 0 on this wall hit, and with 30 of 40 tiles painted the round
    /// ends.
    /// </summary>
    private void StepDetection()
    {
        if (!GameManager_QQCMG.isBossLevel)
        {
            UIManager_QQCMG uiManager = GameManager_QQCMG.Instance.GetUIManager();
            GameUI_QQCMG.stepCount--;
            uiManager.GetGameUI().HandleStepCountText();
            if (GameUI_QQCMG.stepCount <= 5)
            {
                GameUI_QQCMG.Tran1Play();
            }
            if (GameUI_QQCMG.stepCount <= 0)
            {
                GameManager_QQCMG gm = GameObject.FindObjectOfType<GameManager_QQCMG>();
                if (gm.coveredarea < gm.Gobj.Count && gm.coveredCol < gm.Gobj.Count)
                {
                    if (isRebirthReady)
                    {
                        // Consumed here, so a second run-out needs a fresh ready event.
                        isRebirthReady = false;
                        ShowRebirthUI();
                    }
                    else
                    {
                        GameManager_QQCMG.isPlaying = false;
                        Debug.Log("ResultState_QQCMG.FAIL11111111111111111111111111111111");
                        GameObject.FindObjectOfType<BallMove>().AfterWin((int)ResultState_QQCMG.FAIL);
                    }

                    // Ad listeners are dropped on either path.
                    removeEvent();
                }
            }
        }
    }

    /// <summary>
    /// Target cell of the current move: the cell just before the hit object, snapped to whole x and
    /// z with y 0.
    /// </summary>
    public Vector3 m;
    /// <summary>
    /// 1 is forward, 2 back, 3 left and 4 right; set in Move1 and read by changeColor.
    /// </summary>
    private int dirType = 1;
    //用来调整小球的转动方向
    private Vector3 hitObjPos;
    /// <summary>
    /// Stays at its default until JudgeCam finds the scene in levelState1.
    /// </summary>
    CamState camState;

    /// <summary>
    /// Moves the ball along dir until just before the first collider on that line. m is one unit
    /// back from the hit object and distacem is the distance to it, so the tween lasts distacem /
    /// ballSpeed. For example, with the ball at z 0 and a wall at z 5 going forward, m is z 4,
    /// distacem is 5 and the move takes 0.125 s. If the ray hits nothing, m and distacem keep their
    /// previous values.
    /// </summary>
    IEnumerator Move1(Vector3 dir)
    {
        if (dir.x == 0 && dir.z == 1)
        {
            dirType = 1;
        }
        else if (dir.x == 0 && dir.z == -1)
        {
            dirType = 2;
        }
        else if (dir.x == 1 && dir.z == 0)
        {
            dirType = 4;
        }
        else if (dir.x == -1 && dir.z == 0)
        {
            dirType = 3;
        }
        ismoving = true;
        RaycastHit hit;
        if (Physics.Raycast(transform.position, dir, out hit, Mathf.Infinity))
        {
            hitObjPos = hit.transform.position;
            // StartCoroutine runs changeColor up to its first wait right here, so it selects tiles
            // while the ball is still at its start position.
            StartCoroutine(changeColor());
            //get position of hit object
            m = hit.transform.position - dir;
            //get length/distacem between hit object and this block.
            distacem = Vector3.Distance(hit.transform.position, transform.position);
        }

        m = new Vector3(Mathf.RoundToInt(m.x), 0, Mathf.RoundToInt(m.z));
        // When the tween ends, it plays the painting sound and runs TouchWall.
        tweener = gameObject.transform.DOMove(new Vector3(m.x, 0, m.z), distacem / ballSpeed).OnComplete(()=> {
            SoundManager_QQCMG._soundManager.play("ColorIng");
            TouchWall(dir);
        });
        // Waits the same duration, then clears ismoving and snaps to m; JudegeUsed stops this
        // coroutine early when the level is finished.
        yield return new WaitForSeconds(distacem/ballSpeed);
        ismoving = false;
        transform.position = m;

    }

    private IEnumerator changeColor()
    {
        // Collects the pathGameObjects tiles in the ball's row or column, from its start position
        // up to but not including the hit object, sorts them nearest first and paints them one by
        // one through JudegeUsed. For example, moving forward from z 0 to a wall at z 5 on the
        // same x paints the tiles at z 0 to 4 in that order.
        var pathObjs = new List<GameObject>();
        GameObject[] pathGameObjects = GameObject.FindObjectOfType<GameManager_QQCMG>().pathGameObjects;
        GameObject[] objs;
        if (dirType == 1)
        {
            for (int i = 0; i < pathGameObjects.Length; i++) {
                // Same column within 0.1, then z from the ball inclusive to the wall exclusive.
                if (Math.Abs(pathGameObjects[i].transform.position.x - hitObjPos.x) < 0.1f) {
                    if(pathGameObjects[i].transform.position.z >= transform.position.z && pathGameObjects[i].transform.position.z < hitObjPos.z) {
                        pathObjs.Add(pathGameObjects[i]);
                    }
                }
            }
            // Ascending z puts the nearest tile first when moving forward.
            pathObjs.Sort((x,y)=>x.transform.position.z.CompareTo(y.transform.position.z));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                // colorDelay is shorter than a normal frame, so tiles are painted about one per
                // frame.
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }
            pathObjs.Clear();
        }
        if (dirType == 2)
        {
            for (int i = 0; i < pathGameObjects.Length; i++) {
                if (Math.Abs(pathGameObjects[i].transform.position.x - hitObjPos.x) < 0.1f) {
                    if (pathGameObjects[i].transform.position.z <= transform.position.z && pathGameObjects[i].transform.position.z > hitObjPos.z) {
                        pathObjs.Add(pathGameObjects[i]);
                    }
                }
            }
            // The parameters are swapped, so this sorts by descending z, nearest first when moving
            // back.
            pathObjs.Sort((y,x)=>x.transform.position.z.CompareTo(y.transform.position.z));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }
        }
        if (dirType == 3)
        {
            for (int i = 0; i < pathGameObjects.Length; i++) {
                // Left and right moves use the same row, matched on z.
                if (Math.Abs(pathGameObjects[i].transform.position.z - hitObjPos.z) < 0.1f) {
                    if(pathGameObjects[i].transform.position.x <= transform.position.x && pathGameObjects[i].transform.position.x > hitObjPos.x) {
                        pathObjs.Add(pathGameObjects[i]);
                    }
                }
            }
            // Descending x puts the nearest tile first for leftward moves.
            pathObjs.Sort((y,x)=>x.transform.position.x.CompareTo(y.transform.position.x));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }
        }
        if (dirType == 4)
        {
            for (int i = 0; i < pathGameObjects.Length; i++) {
                if (Math.Abs(pathGameObjects[i].transform.position.z - hitObjPos.z) < 0.1f) {
                    if(pathGameObjects[i].transform.position.x >= transform.position.x && pathGameObjects[i].transform.position.x < hitObjPos.x) {
                        pathObjs.Add(pathGameObjects[i]);
                    }
                }
            }
            // Ascending x puts the nearest tile first for rightward moves.
            pathObjs.Sort((x,y)=>x.transform.position.x.CompareTo(y.transform.position.x));
            objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudegeUsed(objs[i]);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Spawns the diamond pickup effect at the given point and plays its sound.
    /// </summary>
    private void PlayDiamondEff(Vector3 createPos)
    {
        var diamondEff = GameObject.Instantiate(GameObject.FindObjectOfType<PrefabManager_QQCMG>().DiamondEff);
        diamondEff.transform.position = createPos;
        SoundManager_QQCMG._soundManager.play("EatDiamondQQCMG");
    }

    /// <summary>
    /// Handles one tile the ball passes. It collects a diamond sibling if there is one; then, if
    /// the tile's parent Script is not Used, it paints the tile, marks it and counts it in
    /// coveredarea. With one tile left, it remembers that tile's position in lastPos; when
    /// coveredarea reaches Gobj.Count, the ball is placed there and the level ends.
    /// </summary>
    private void JudegeUsed(GameObject obj)
    {
        if (obj.transform.parent.Find("diamond"))
        {
            PlayDiamondEff(obj.transform.parent.Find("diamond").gameObject.transform.position);
            // Destroy takes effect at the end of the frame, so the Find calls below still find the
            // diamond.
            Destroy(obj.transform.parent.Find("diamond").gameObject);
            Debug.Log("555555555555555555555555");
            Debug.Log(obj.transform.parent.Find("diamond").gameObject.transform.position);
            // Counted on every level type, not only boss levels.
            GameManager_QQCMG.diamondNumInBossLev++;
            obj.transform.parent.GetComponent<Script>().isHasDiamond = false;
        }
        if (!obj.transform.parent.GetComponent<Script>().Used)
        {
            obj.GetComponent<MeshRenderer>().material.color = GameObject.FindObjectOfType<GameManager_QQCMG>().currentcolor;
            obj.transform.parent.GetComponent<Script>().Used = true;
            GameObject.FindObjectOfType<GameManager_QQCMG>().coveredarea = GameObject.FindObjectOfType<GameManager_QQCMG>().coveredarea + 1;
            // With 25 tiles, this fires on the 24th; if several are still unused, the one latest
            // in Gobj order is kept.
            if (GameObject.FindObjectOfType<GameManager_QQCMG>().coveredarea == GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj.Count-1)
            {
                for (int i = 0; i < GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj.Count; i++)
                {
                    if (!GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.GetComponent<Script>().Used)
                    {
                        lastPos = GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.transform.position;
                    }
                }
            }

            if (GameObject.FindObjectOfType<GameManager_QQCMG>().coveredarea >= GameObject.FindObjectOfType<GameManager_QQCMG>().Gobj.Count)
            {
                    // lastPos is set once the count reaches Count - 1, so here it holds the final
                    // tile's position.
                    transform.position = lastPos;
                // Non-boss levels stop the move coroutine and all tweens, then start the win
                // bounce; boss levels just reopen input.
                if (!GameManager_QQCMG.isBossLevel)
                {
                    Debug.Log("胜利后停止小球的运动胜利后停止小球的运动");
                    StopCoroutine(moveCor);
                    OpenOrCloseTrail(true);
                    DG.Tweening.DOTween.Clear(true);
                    GameObject.FindObjectOfType<BallMove>().PingPongBall();
                }
                else
                {
                    ismoving = false;
                }
            }
        }
    }
    /// <summary>
    /// Written in JudegeUsed when one tile is left, and read when the last one is painted.
    /// </summary>
    private Vector3 lastPos;
}
