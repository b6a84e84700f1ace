/*
 * Drives the falling egg, whose Rigidbody may move only along Y, and decides what each ring piece
 * it touches does to it based on the combo m_breakForce. FixedUpdate caps the fall speed and
 * switches the sphere collider between solid and trigger mode according to m_eggImpact, also
 * toggling the object found as trriger. OnCollisionEnter sends a hit to Bounce, to GameOver after
 * recording the fatal ring, or to RemoveItems for a smash. Bounce tweens the egg upward and ends
 * in setStartSpeed, which clears the combo and restarts the fall. ContinueGame uses the recorded
 * failure to revive the egg.
 */
using DG.Tweening;
using UnityEngine;

//蛋壳移动方法；
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class EggMove : MonoBehaviour
{

    private static EggMove _instance;

    //蛋壳的刚体；
    private Rigidbody m_rigidbody;

    //下降的起始速度
    [SerializeField]
    private float m_startSpeed = -5f;

    //弹回的高度
    [SerializeField]
    private float m_hight = 2;

    //弹回的时间
    [SerializeField]
    private float m_bounceTime = 0.45f;

    //蛋壳碰撞到圆环的碎片的位置储存
    private Vector3 m_posBounce;

    //蛋壳尾迹
    private GameObject m_tail;
    /// <summary>
    /// Set again by setStartSpeed and cleared when the sprint trail is forced on or a smash
    /// happens; while it is true, FixedUpdate may switch the trail on.
    /// </summary>
    [HideInInspector]
    public bool m_isClosePs = true;
    //小球状态，是否需要碰撞器

    [HideInInspector]
    public int m_eggImpact = 0;

    //触发器
    private GameObject m_eggTrriger;

    [HideInInspector]
    public SphereCollider m_eggCollider;

    //拖尾碎片组
    private GameObject m_sprint;

    //粒子组
    private ParticleSystem m_bouncePS;
    private ParticleSystem m_crashPS;
    [HideInInspector]
    public ParticleSystem m_strengthPS;

    public static EggMove Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EggMove>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Combo counter, raised per solid ring pass by CliderListener and per piece smashed in trigger
    /// mode by EggTrriger, and reset to 0 by setStartSpeed; at 3 or more the egg smashes rings
    /// instead of bouncing.
    /// </summary>
    [HideInInspector]
    public int m_breakForce = 0;

    //下一复活位置
    [HideInInspector]
    public float m_failedPos;
    [HideInInspector]
    public float m_revivePos;

    //失败时撞到的对象圆环
    [HideInInspector]
    public GameObject m_failedCylinder;

    //当前的速度
    [HideInInspector]
    public float m_eggSpeedY;

    public float m_maxSpeed = -20f;

    [SerializeField]
    private float m_revivePosY = 5f;

    private void Awake()
    {
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        transform.name = "Egg";

        m_rigidbody = GetComponent<Rigidbody>();
        //冻结X.Z轴上的自由度
        m_rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        // This second assignment replaces the first, leaving every position and rotation axis
        // frozen except position Y, so physics can only move the egg up and down.
        m_rigidbody.constraints = ~RigidbodyConstraints.FreezePositionY;
        //给一个初始的下落速度
        m_rigidbody.velocity = new Vector3(0, m_startSpeed, 0);
        m_rigidbody.isKinematic = false;

        transform.position = new Vector3(0f, 28f, -2.254f);
        transform.rotation = Quaternion.identity;

        m_tail = GameObject.Find("tail_n");
        m_eggTrriger = GameObject.Find("trriger");
        // The trigger object starts inactive; FixedUpdate enables it while m_eggImpact is above 0.
        m_eggTrriger.SetActive(false);
        m_eggCollider = GetComponent<SphereCollider>();
        m_eggCollider.material = GameData.Instance.m_ball;
        m_eggCollider.radius = 0.3f;
        m_sprint = GameObject.Find("sprint");

        m_bouncePS = GameObject.Find("crash_n").GetComponent<ParticleSystem>();
        m_crashPS = GameObject.Find("crash_a").GetComponent<ParticleSystem>();
        m_strengthPS = GameObject.Find("strength").GetComponent<ParticleSystem>();
    }

    void FixedUpdate(){

        m_eggSpeedY = m_rigidbody.velocity.y;

        // Y velocity is negative while falling, so the cap acts as a lower bound: with the default
        // -20, a velocity of -23 becomes -20 while -15 is left alone.
        if (m_eggSpeedY < m_maxSpeed){
            m_rigidbody.velocity = new Vector3(0, m_maxSpeed, 0);
        }

        // Trigger mode: while m_eggImpact is above 0, the egg passes through pieces instead of
        // colliding with them, and the sprint trail turns on once the fall reaches at least 10.5
        // units per second.
        if(m_eggImpact > 0){
            if(!m_eggCollider.isTrigger){
                m_eggCollider.isTrigger = true;
                m_eggTrriger.SetActive(true);
            }
            if(m_isClosePs && m_eggSpeedY <= -10.5f){
                m_sprint.SetActive(true);
                m_isClosePs = false;
            }
        } else{
            // Back to solid mode once the impact count reaches 0; the trail then reflects whether
            // the combo is 3 or more, but only while m_isClosePs is still set.
            if(m_eggCollider.isTrigger){
                m_eggCollider.isTrigger = false;
                m_eggTrriger.SetActive(false);
            }
            if(m_isClosePs){
                if(m_breakForce >= 3){
                    m_sprint.SetActive(true);
                } else{
                    m_sprint.SetActive(false);
                }
            }
        }

        if(GameData.Instance.m_gameMode == GameData.GameMode.LevelMode){
            if(GameControll.Instance.m_isVictory){
            m_rigidbody.isKinematic = true;                
            }
        }
    }

    //蛋壳碰撞事件
    void OnCollisionEnter(Collision collision)
    {
        if (m_eggImpact > 0)
        {
            return;
        }



        if (GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
        {
            // With a combo of 3 or more, touching a sector or danger piece smashes the whole ring
            // for +10 and bounces the egg; a lower combo bounces on sector and dies on danger.
            if (m_breakForce >= 3)
            {
                if (collision.collider.name == "sector" || collision.collider.name == "danger")
                {
                    SpecialEffectsPlay("crash", transform.position);
                    m_sprint.SetActive(false);
                    m_isClosePs = false;
                    AudioManger.Instance.OncePlay("clear", 1f);
                    GameControll.Instance.m_score += 10;
                    GameControll.Instance.CreatFlutter("+10");
                    GameControll.Instance.m_curTarget++;
                    GameData.Instance.m_maxStage += 1;
                    Bounce();
                    RemoveItems(collision.transform);
                }

            }
            else
            {
                if (collision.collider.name == "sector")
                {
                    SpecialEffectsPlay("bounce", transform.position);
                    AudioManger.Instance.OncePlay("bounce", 1f);
                    Bounce();
                }
                else if (collision.collider.name == "danger")
                {
                    // The hit piece's parent is either the ring holding the pieces or a snag
                    // inside it; both branches store that ring's Y in m_failedPos and the ring's
                    // parent in m_failedCylinder, which ContinueGame later uses.
                    Transform trans = collision.collider.transform.parent;
                    if (trans.name == "snag")
                    {
                        m_failedCylinder = trans.parent.parent.gameObject;
                        m_failedPos = trans.parent.transform.position.y;
                    }
                    else
                    {
                        m_failedCylinder = trans.parent.gameObject;
                        m_failedPos = trans.transform.position.y;
                    }
                    GameOver();
                }
            }
        }
        else if (GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
        {
       
            if (m_breakForce >= 3)
            {
           
                if (collision.collider.name == "sector" || collision.collider.name == "danger")
                {
                    SpecialEffectsPlay("crash", transform.position);
                    m_sprint.SetActive(false);
                    m_isClosePs = false;
                    AudioManger.Instance.OncePlay("clear", 1f);
                    EndlessGameCtrl.Instance.m_score += 10;
                    EndlessGameCtrl.Instance.CreatFlutter("+10");
                    GameData.Instance.m_maxStage += 1;
                    Bounce();
                    RemoveItems(collision.transform);
                }
            }
            else
            {
                if (collision.collider.name == "sector")
                {
                    SpecialEffectsPlay("bounce", transform.position);
                    AudioManger.Instance.OncePlay("bounce", 1f);
                    Bounce();
                }
                else if (collision.collider.name == "danger")
                {
                    Transform trans = collision.collider.transform.parent;
                    if (trans.name == "snag")
                    {
                        m_failedCylinder = trans.parent.parent.gameObject;
                        m_failedPos = trans.parent.transform.position.y;
                    }
                    else
                    {
                        m_failedCylinder = trans.parent.gameObject;
                        m_failedPos = trans.transform.position.y;
                    }
                    GameOver();
                    Debug.Log("兄弟，你已经凉了！"+transform.position.y);
                }
            }
        }
        
    }

    //粒子效果
    public void SpecialEffectsPlay(string namePs,Vector3 pos)
    {
        // bounce reuses the single bounce particle system, moving and restarting it; crash clones
        // the crash system 0.3 below the point, so overlapping crashes each get their own
        // instance, removed after 0.5 s. Any other name does nothing.
        if(namePs == "bounce")
        {
            float x = pos.x;
            float y = pos.y;
            float z = pos.z;

            m_bouncePS.transform.position = new Vector3(x,y,z);

            m_bouncePS.Play();
        }
        else if (namePs == "crash")
        {
            float x = pos.x;
            float y = pos.y - 0.3f;
            float z = pos.z;

            GameObject ps = Instantiate(m_crashPS.gameObject, new Vector3(x, y, z), Quaternion.identity);
            ps.GetComponent<ParticleSystem>().Play();
            Destroy(ps, 0.5f);
        }
    }

    //蛋壳弹回方法
    public void Bounce()
    {
        m_posBounce = transform.position;

        // Example with the default height of 2: a hit at y = 10 tweens the egg to y = 12 over 0.45
        // s, easing out, and setStartSpeed runs when the tween completes.
        transform.DOMoveY(m_posBounce.y + m_hight, m_bounceTime).SetEase(Ease.OutCubic).OnComplete(setStartSpeed);

        transform.DOScaleY(0.7f, 0.1f).OnComplete(()=>
        {
            transform.DOScaleY(1f, 0.4f);
        });

    }

    /// <summary>
    /// Ends a bounce or revive: re-arms the trail flag, clears the combo, restarts the fall at
    /// m_startSpeed and stores the stage count through GameData.SaveMaxStage.
    /// </summary>
    private void setStartSpeed()
    {
        m_isClosePs = true;

        m_breakForce = 0;

        m_rigidbody.velocity = new Vector3(0, m_startSpeed, 0);

        GameData.Instance.SaveMaxStage();
    }

    /// <summary>
    /// Freezes the egg by making its Rigidbody kinematic and hides its tail; setting m_isGameOver
    /// also makes CliderListener ignore further triggers.
    /// </summary>
    private void GameOver()
    {
        ADManager.Instance.ShockPhone();
        GameData.Instance.m_isGameOver = true;
        m_rigidbody.isKinematic = true;
        m_tail.SetActive(false);

        ADManager.Instance.IsAdReady("level_fail_mfzs");
    }

    //复活后蛋壳方法
    public void ReviveGame()
    {
        m_rigidbody.isKinematic = false;
        var x = transform.position.x;
        var y = transform.position.y;
        var z = transform.position.z;
        
        // Example with the default lift of 5: an egg at y = 3 moves to y = 8, and the camera is
        // raised by the same 5, so the egg keeps its place on screen.
        transform.position = new Vector3(x, y + m_revivePosY, z);
        m_tail.SetActive(true);


        setStartSpeed();

        var obj = GameObject.Find("GameCamera").GetComponent<Camera>();

        var x2 = obj.transform.position.x;
        var y2 = obj.transform.position.y + m_revivePosY;
        var z2 = obj.transform.position.z;
        obj.transform.position = new Vector3(x2, y2, z2);
    }

    //继续游戏方法
    public void ContinueGame()
    {
        // Needs a prior death on a danger piece, since m_failedPos and m_failedCylinder are set
        // there.
        GameData.Instance.m_isGameOver = false;
        
        ReviveGame();
        
        //4是个t预制条长度
        m_revivePos = m_failedPos + 4f;

        int index = Random.Range(0, GameData.Instance.m_safePrefabs.Length);

        // A random safe prefab is placed at x = 0, z = 0, rotated -90 degrees about X, and
        // parented to the ring holder recorded at death; a failure at y = -12 puts it at y = -8.
        Instantiate(GameData.Instance.m_safePrefabs[index], new Vector3(0, m_revivePos, 0), Quaternion.Euler(new Vector3(-90, 0, 0)))
            .transform.SetParent(m_failedCylinder.transform);

    }

    //移除轮盘物体的方法
    public void RemoveItems(Transform collider)
    {
        // Breaks a whole ring starting from the piece that was hit. It is used by the smash in
        // OnCollisionEnter and by EggTrriger; when the piece sits inside a snag, it climbs one
        // more level so the full ring is processed.
        Color color = GameData.Instance.m_colorsDanger[Random.Range(0, GameData.Instance.m_colorsDanger.Length)];

        Transform aimCylinder = collider.parent;

        if(aimCylinder.name == "snag")
        {
            aimCylinder = aimCylinder.parent;
        }

        // The first child's position is the blast origin for every piece; the loop stays
        // index-safe because Destroy is deferred and DeleteChild reparents only after a delay.
        Vector3 origin = aimCylinder.GetChild(0).position;



        for (int i = 0; i < aimCylinder.childCount; i++)
        {
            Transform child = aimCylinder.GetChild(i);
            if (child.name == "danger" || child.name == "sector" || child.name == "snag" || child.name == "star" || child.name == "gem")
            {

                if (child.name == "snag")
                {
                    for (int j = 0; j < child.childCount; j++)
                    {
                        Transform item = child.GetChild(j);
                        item.GetComponent<Renderer>().material.DOColor(color, 0.2f);
                        DeleteChild(item, origin);
                    }
                    child.DetachChildren();
                    Destroy(child.gameObject);
                }
                else
                {
                    child.GetComponent<Renderer>().material.DOColor(color, 0.2f);
                    DeleteChild(child, origin);
                }
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }

    //删除轮盘碎片及其子集
    private void DeleteChild(Transform child, Vector3 origin)
    {
        if (!child.GetComponent<Rigidbody>())
        {
            child.gameObject.AddComponent<Rigidbody>();
        }

        //给碎片物理刚体施加反弹力

        child.GetComponent<Rigidbody>().AddExplosionForce(GameData.Instance.m_bounceForce,
            new Vector3(origin.x, origin.y + GameData.Instance.m_breakPointY, origin.z),
            GameData.Instance.m_bounceRadius);

        //移到摄像机下并延时销毁
        DOTween.Sequence().AppendInterval(0.02f).OnComplete(() =>
        {
            var trans = GameObject.Find("GameCamera").transform;
            if (trans)
            {
                child.SetParent(trans);
                // About 0.32 s after the break the piece is gone: 0.02 s until this callback, then
                // 0.3 s more, with the disabled MeshCollider keeping it from hitting anything in
                // between.
                child.gameObject.GetComponent<MeshCollider>().enabled = false;
                if (child.gameObject)
                {
                    Destroy(child.gameObject, 0.3f);
                }
            }
        });
    }

   

}
