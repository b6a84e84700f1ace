/*
 * Runs a pooled snowball that moves and grows each physics step and settles contacts with balls,
 * players and the out-of-bounds area. Init sets owner, anchor and size; OnEnable resets physics
 * each activation. Each FixedUpdate snaps the ball to its holder anchor if set, then pushes it
 * along AccelDirection, which grows it, and spins the model by the displacement. Crash plays a
 * pooled effect, returns the ball to the pool and tells the owner. Starting Title sends every
 * active ball back to the pool.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using HyperCasual;

public class SnowBall : MonoBehaviour
{

    [SerializeField] private Transform mainCamera;
    [SerializeField] private Transform modelTransform;
    [SerializeField] private float speed = 0.28f;


    public Transform HolderAnchor;
    public float SizeUpRatio { get; set; } = default;
    public Vector3 AccelDirection { get; set; }
    public float Size { get; set; }
    public BallHolderController owner { get; private set; }
    
    private Vector3 prevPos;
    private Rigidbody rigid;

    /// <summary>
    /// OnEnable runs on every activation, so the flag keeps the Title subscription to one per
    /// instance.
    /// </summary>
    private bool isInited = false;
    private void OnEnable() {
        if (!isInited) {
            isInited = true;
            StateManager.Title.OnStart.Subscribe(_=> {
                // Balls already inactive are skipped so they are not returned twice.
                if (this.gameObject.activeSelf) 
                    SingletonMonoBehaviour<PoolManager>.Instance.snowballPool.Return(this);
            });
        }
        // Resetting prevPos keeps the first roll from spinning by the distance to an old position.
        prevPos = transform.position;
        if (rigid == null) rigid= GetComponent<Rigidbody>();
        AccelDirection = Vector3.zero;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.useGravity = false;
        transform.rotation = Quaternion.identity;
    }

    private void FixedUpdate() {
        // UpdateRolling stores prevPos before moving, so RollModel sees only this step's
        // displacement.
        UpdateRolling();
        RollModel();
    }

    // 初期化処理
    public void Init(BallHolderController owner, Transform anchor, float size)
    {
        this.owner = owner;
        this.Move(anchor);
        this.prevPos = anchor.position;
        this.Size = size;
        this.transform.localScale = Vector3.one * size;
        this.HolderAnchor = anchor;
    }

    // 衝突時判定
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("SnowBall")) { //別の雪玉にぶつかったら
            OnHitSnowBall(collision.gameObject.GetComponent<SnowBall>(), collision);
        }
        else if(collision.gameObject.CompareTag("Player")) //別のプレイヤーにぶつかったら
        {
            OnHitPlayer(this.Size, collision.gameObject);
        }
    }
    
    void OnTriggerEnter(Collider other) { //場外
        if (other.gameObject.CompareTag("DeadArea")) {
            OnExitField();
        }
    }

    // 指定したTransformへのswitch
    public void Move(Transform holder) {
        transform.position = holder.position;
        transform.rotation = holder.rotation;
    }

    // 雪玉が勝手に前方へ転がってく処理
    private void UpdateRolling() {
        prevPos = transform.position;
        // While held, each step restarts from the anchor, so the ball sits one push ahead of it
        // and still grows every step.
        if (HolderAnchor != null)
        {
            Move(HolderAnchor);
        }
        if (AccelDirection.magnitude <= 0f) {
            return;
        }
        var future = transform.position + AccelDirection * speed;
        // diff equals AccelDirection * speed; with a unit direction and speed 0.28 the ball
        // travels 0.28 per step.
        var diff = future - transform.position ;
        transform.position =future;
        UpdateSize(diff.magnitude);
    }
    
    public void UpdateSize( float distance) { //サイズ変更
        // Growth shrinks as size rises: ratio 1, size 1 and distance 0.28 give 1 + 0.28 / 1.1 ≈
        // 1.2545. The 0.1 keeps the divisor above zero.
        Size += SizeUpRatio * distance / (Size + 0.1f);
        transform.localScale = new Vector3(Size, Size, Size);
    }
    
    private void RollModel() //回転
    {
        var move = transform.position - prevPos;

        // The axis lies flat and at right angles to the motion; the angle is distance * 140 / Size
        // degrees, so bigger balls turn slower.
        var rotAxis = Vector3.Cross(Vector3.up, move.normalized);
        modelTransform.Rotate(rotAxis, move.magnitude * 140 / Size, Space.World);
    }

    private void OnHitSnowBall(SnowBall otherBall, Collision collision) //雪玉とあたった時
    {
        // In bounce mode a ball over 1.5 times this size destroys it, one under 1 / 1.5 leaves it
        // alone, and anything between makes it bounce. Sizes 3 against 1.5 give ratio 2, so the
        // smaller goes.
        var collideMargin = 1.5f;
        if (SingletonMonoBehaviour<SettingManager>.Instance.EnableSnowballBounce) {
            if (otherBall.Size / Size > collideMargin) {
                AttackedDirectlyBySnowball();
            }else if (Size / otherBall.Size > collideMargin) {
                //do nothing(なにも起こらない)
            } else { //反射
                Bound(collision);
            }
        }
        else {
            // Without bounce this ball is destroyed unless it is bigger by more than 0.2; at 1.0
            // against 1.1 both balls run the middle branch and both go.
            var equalMargin = 0.2f;
            if (Size - otherBall.Size < -equalMargin) { 
                AttackedDirectlyBySnowball(); //当たった場合は雪玉がちっちゃくなる
            }else if (Size - otherBall.Size > equalMargin) {
                //do nothing(なにも起こらない)
            } else {
                AttackedDirectlyBySnowball();　//当たった場合は雪玉が一緒に小さくなる
            }
        }
        
    }

    private void OnHitPlayer(float size, GameObject player) //プレイヤーにあたった時
    {
        // A missing player or owner crashes the ball with no knockback.
        if (!player || !owner) { //もしプレイヤーに当たった時は雪だるまを飛ばす(ただし、自分以外のプレイヤーの場合)
            Crash();
            return;
        }
        if (player.Equals(owner.gameObject)) {
            return;
        }
        
        
        // Aim runs from half a unit ahead of the ball to the player. After normalizing, y becomes
        // 0.7 times the horizontal size, then all is scaled by 750 and (1 + size). A level hit
        // along x at size 1 gives (1500, 1050, 0).
        var direction = player.transform.position
                        - (this.transform.position + this.transform.forward * 0.5f); //飛ばす方向(雪玉→ボールを持っているプレイヤー)
        direction = direction.normalized;
        //俺が考えた天才的に気持ちいい数式↓
        direction.y = Mathf.Abs(direction.x) + Mathf.Abs(direction.z);   //飛ぶ方向の上下斜めに進む時上に持ち上げる度合いを大きくする。
        direction.y *= 0.7f;                                              //高さ持ち上げ度合調整(0.7fは暫定)
        direction *= 750.0f;
        var force = (float)( 1.0f + size) * direction;
        player.GetComponent<BallHolderController>().OnHitBySnowBall(force, this.Size, owner);
        if (owner) {
            owner.HitSnowballToEnemy();
        }
        Crash();
    }

    private void OnExitField() {
        Crash(); //場外落下
    }
    
    public void AttackedDirectlyBySnowball() {//雪玉を投げられた場合
        if (owner != null) owner.OnDestroyOwnsBall(this);
        Crash();
    }


    public void Crash() {
        var effect = SingletonMonoBehaviour<PoolManager>.Instance.crashEffectPool.Rent();
        // The effect appears one unit from the ball's first child toward the camera, at 30% of the
        // ball's scale.
        effect.transform.position = transform.GetChild(0).position - mainCamera.transform.forward;
        effect.transform.localScale = transform.localScale * 0.3f;
        effect.Play(0.7f, SingletonMonoBehaviour<PoolManager>.Instance.crashEffectPool, null);
        SingletonMonoBehaviour<PoolManager>.Instance.snowballPool.Return(this); //しんじゃう
        if (owner != null) owner.OnDestroyOwnsBall(this);
        // Clearing owner leaves the pooled ball ownerless until Init sets one.
        owner = null;
    }

    public void Bound(Collision collision) { //ぶつかった時になんかバウンドする挙動
        // Bounce direction is the flattened reverse of the relative velocity with y set to 1.3. A
        // near-zero AccelDirection is seeded with it so Reflect has a direction to turn.
        var reflectDir = -collision.relativeVelocity;
        reflectDir.y = 0;
        reflectDir = reflectDir.normalized;
        reflectDir.y = 1.3f;
        rigid.AddForce(  reflectDir * 400, ForceMode.Acceleration);
        if (AccelDirection.magnitude < 0.1f) {
            AccelDirection = reflectDir;
        }
        // Gravity, a freed anchor and owner release let the ball roll loose.
        rigid.useGravity = true;
        AccelDirection = Vector3.Reflect(AccelDirection, collision.contacts[0].normal);
        if (owner != null) owner.OnDestroyOwnsBall(this);
        HolderAnchor = null;
        var effect = SingletonMonoBehaviour<PoolManager>.Instance.crashEffectPool.Rent();
        // Unlike Crash, the effect offset grows with the ball's scale.
        effect.transform.position = transform.GetChild(0).position - mainCamera.transform.forward * transform.localScale.x;
        effect.transform.localScale = transform.localScale * 0.3f;
        effect.Play(0.7f, SingletonMonoBehaviour<PoolManager>.Instance.crashEffectPool, null);
    }
}
