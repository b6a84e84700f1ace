/*
 * A rival's input in place of the swipe: wanders in a new random direction every few seconds and
 * turns back toward the arena centre near its edge, or heads for the player and shoots when close,
 * or stays still. Only steers and shoots while the Game state runs.
 */
using UnityEngine;
using HyperCasual;

[RequireComponent(typeof(BallHolderController))]
public class AIInputWrapper : ISnowBallInput
{
    public enum AiType
    {
        RandomWalk,
        AttackPlayer,
        Stay,
    }

    [SerializeField] private float walkChangeInterval = 2f;
    [SerializeField] private float fieldRadius = 10f;
    [SerializeField] private float shootDistance = 6f;
    [SerializeField] private float shootInterval = 1.5f;

    private AiType aiType = AiType.RandomWalk;
    private BallHolderController holder;
    private float walkTimer;
    private float shootTimer;

    public void ChangeAI(AiType type)
    {
        aiType = type;
        walkTimer = 0f;
        if (type == AiType.Stay)
        {
            Direction = Vector3.zero;
        }
    }

    private void Awake()
    {
        holder = GetComponent<BallHolderController>();
    }

    private void Update()
    {
        if (!SingletonMonoBehaviour<StateManager>.Instance.NowStateIs(StateManager.Game) || holder.isDead)
        {
            Direction = Vector3.zero;
            return;
        }

        switch (aiType)
        {
            case AiType.RandomWalk:
                UpdateRandomWalk();
                break;
            case AiType.AttackPlayer:
                UpdateAttack();
                break;
            default:
                Direction = Vector3.zero;
                break;
        }
    }

    private void UpdateRandomWalk()
    {
        var pos = transform.position;
        pos.y = 0;
        if (pos.magnitude > fieldRadius)
        {
            // Near the edge: head back to the centre.
            Direction = -pos.normalized;
            walkTimer = walkChangeInterval;
            return;
        }

        walkTimer -= Time.deltaTime;
        if (walkTimer <= 0f)
        {
            walkTimer = walkChangeInterval;
            var circle = Random.insideUnitCircle.normalized;
            Direction = new Vector3(circle.x, 0, circle.y);
        }
    }

    private void UpdateAttack()
    {
        var player = SingletonMonoBehaviour<GameRuleController>.Instance.Player;
        if (player == null || player.isDead)
        {
            UpdateRandomWalk();
            return;
        }

        var toPlayer = player.transform.position - transform.position;
        toPlayer.y = 0;
        Direction = toPlayer.normalized;

        shootTimer -= Time.deltaTime;
        if (shootTimer <= 0f && toPlayer.magnitude < shootDistance && holder.heldBall != null)
        {
            shootTimer = shootInterval;
            holder.Shoot();
        }
    }
}
