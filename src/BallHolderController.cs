/*
 * A player or rival of the snowball match. It moves on its input's direction and rolls the held
 * snowball bigger as it goes, shoots the ball ahead, is knocked away by balls that hit it, and
 * falls out below the arena. A fall with a life left is saved by the rescue arm; otherwise the
 * holder is dead and the last one who knocked it gets the kill and grows a little.
 */
using System;
using System.Collections;
using UnityEngine;
using HyperCasual;

[RequireComponent(typeof(Rigidbody))]
public class BallHolderController : MonoBehaviour
{
    [SerializeField] private ISnowBallInput input;
    [SerializeField] private Transform ballAnchor;
    [SerializeField] private RescueArm rescueArm;
    [SerializeField] private float speed = 8f;
    [SerializeField] private float firstBallSize = 0.9f;
    [SerializeField] private float sizeUpRatio = 1f;
    [SerializeField] private float reloadTime = 0.5f;
    [SerializeField] private float scaleUpPerKill = 0.1f;
    [SerializeField] private float deadHeight = -5f;
    [SerializeField] private float rescueTime = 1f;

    public string PlayerName { get; set; }
    public int Rank { get; set; }
    public int LifeCount { get; set; }
    public bool isDead { get; private set; }
    public int killCount { get; private set; }
    public BallHolderController lastBlowPlayer { get; private set; }
    public SnowBall heldBall { get; private set; }

    public event Action<Vector3> OnJumping;
    public event Action OnLanding;
    public event Action OnDead;
    public event Action<int> OnKillPlayer;
    public event Action OnHitSnowballToPlayer;
    public event Action OnHitSnowballToSnowball;

    private Rigidbody rigid;
    private Vector3 defaultScale;
    private Vector3 startPosition;
    private bool isFlying;
    private Coroutine reloading;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        if (input == null) input = GetComponent<ISnowBallInput>();
        if (ballAnchor == null) ballAnchor = transform;
        defaultScale = Vector3.one;
    }

    // 試合開始時の姿勢に戻す
    public void initAttitude()
    {
        isDead = false;
        isFlying = false;
        killCount = 0;
        lastBlowPlayer = null;
        // Back to the origin of its parent, upright, at its own size (the matching screen shows it
        // turned and enlarged).
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = defaultScale;
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        DropBall();
    }

    private void DropBall()
    {
        if (heldBall == null) return;
        var ball = heldBall;
        heldBall = null;
        IgnoreCollision(ball, false);
        // A ball that the title screen already took back to the pool is not returned twice.
        if (ball.gameObject.activeSelf) SingletonMonoBehaviour<PoolManager>.Instance.snowballPool.Return(ball);
    }

    private void IgnoreCollision(SnowBall ball, bool ignore)
    {
        var mine = GetComponent<Collider>();
        var its = ball.GetComponent<Collider>();
        if (mine != null && its != null) Physics.IgnoreCollision(mine, its, ignore);
    }

    // 新しい雪玉を持つ
    public void SetSnowBall()
    {
        // Where the holder starts the match is where the rescue arm puts it back.
        startPosition = transform.position;
        HoldNewBall();
    }

    private void HoldNewBall()
    {
        if (isDead || heldBall != null) return;
        var ball = SingletonMonoBehaviour<PoolManager>.Instance.snowballPool.Rent();
        ball.Init(this, ballAnchor, firstBallSize * transform.localScale.x);
        ball.SizeUpRatio = sizeUpRatio;
        // The ball rolls in front of its holder and must not push it back.
        IgnoreCollision(ball, true);
        heldBall = ball;
    }

    public void _FixedUpdate()
    {
        if (isDead) return;

        var dir = input != null ? input.Direction : Vector3.zero;
        dir.y = 0;
        if (isFlying) return;
        // Moves as fast as the input leans and stops without input.
        var velocity = dir * speed;
        velocity.y = rigid.velocity.y;
        rigid.velocity = velocity;
        if (dir.magnitude > 0f)
        {
            transform.rotation = Quaternion.LookRotation(dir.normalized);
            // The held ball grows with the ground covered.
            if (heldBall != null) heldBall.UpdateSize(dir.magnitude * speed * Time.fixedDeltaTime);
        }
    }

    // Out of the arena below: checked apart from _FixedUpdate, which the rule controller calls
    // while walking its list of rivals.
    private void FixedUpdate()
    {
        if (!isDead && transform.position.y < deadHeight)
        {
            Fall();
        }
    }

    public void Shoot()
    {
        if (isDead || heldBall == null) return;
        var ball = heldBall;
        heldBall = null;
        ball.HolderAnchor = null;
        var forward = transform.forward;
        forward.y = 0;
        ball.AccelDirection = forward.normalized;
        Reload();
    }

    public void OnHitBySnowBall(Vector3 force, float size, BallHolderController attacker)
    {
        if (isDead) return;
        lastBlowPlayer = attacker;
        isFlying = true;
        rigid.AddForce(force);
        var pool = SingletonMonoBehaviour<PoolManager>.Instance.blowEffectPool;
        var effect = pool.Rent();
        effect.transform.position = transform.position;
        effect.Play(1f, pool, transform);
        OnJumping?.Invoke(force);
    }

    public void HitSnowballToEnemy()
    {
        OnHitSnowballToPlayer?.Invoke();
    }

    public void OnDestroyOwnsBall(SnowBall ball)
    {
        IgnoreCollision(ball, false);
        if (ball != heldBall) return;
        heldBall = null;
        OnHitSnowballToSnowball?.Invoke();
        Reload();
    }

    public void Destroy()
    {
        DropBall();
        Destroy(gameObject);
    }

    private void AddKill()
    {
        // The count before this kill goes out, so the first kill reports 0.
        OnKillPlayer?.Invoke(killCount);
        killCount++;
        transform.localScale = defaultScale * (1f + scaleUpPerKill * killCount);
    }

    private void Fall()
    {
        if (isDead) return;
        if (LifeCount > 0)
        {
            LifeCount--;
            StartCoroutine(Rescue());
            return;
        }

        isDead = true;
        if (heldBall != null) heldBall.Crash();
        if (lastBlowPlayer != null && lastBlowPlayer != this) lastBlowPlayer.AddKill();
        OnDead?.Invoke();
    }

    // 救出アームで場内に戻す
    private IEnumerator Rescue()
    {
        isFlying = false;
        rigid.velocity = Vector3.zero;
        rigid.useGravity = false;
        transform.position = startPosition;
        if (rescueArm != null) rescueArm.Rescue();
        yield return new WaitForSeconds(rescueTime);
        if (rescueArm != null) rescueArm.Bye();
        rigid.useGravity = true;
    }

    private void Reload()
    {
        if (reloading != null) StopCoroutine(reloading);
        reloading = StartCoroutine(ReloadAfter());
    }

    private IEnumerator ReloadAfter()
    {
        yield return new WaitForSeconds(reloadTime);
        reloading = null;
        HoldNewBall();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("DeadArea"))
        {
            Fall();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!isFlying) return;
        if (collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("SnowBall")) return;
        isFlying = false;
        OnLanding?.Invoke();
    }
}
