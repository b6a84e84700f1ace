/*
 * Creates the shared pools for snowballs, crash and blow particle effects, and wheel trails from
 * prefabs set in the inspector. Awake preloads each pool with a count scaled by
 * GameRuleController's player number, so that controller must already exist by then.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UniRx;
using HyperCasual;

public class PoolManager : SingletonMonoBehaviour<PoolManager>
{
    [SerializeField] private SnowBall snowballPrefab;
    [SerializeField] private ParticleForPool snowballCrashEffectPrefab;
    [SerializeField] private ParticleForPool blowEffectPrefab;
    [SerializeField] private TrailForPool wheelTrailPrefab;
    public ComponentPool<SnowBall> snowballPool { get; private set; }
    public ComponentPool<ParticleForPool> crashEffectPool { get; private set; }
    public ComponentPool<ParticleForPool> blowEffectPool { get; private set; }
    public ComponentPool<TrailForPool> wheelTrailPool { get; private set; }
    private void Awake()
    {
        snowballPool = new ComponentPool<SnowBall>(transform, snowballPrefab);
        crashEffectPool = new ComponentPool<ParticleForPool>(transform, snowballCrashEffectPrefab);
        blowEffectPool = new ComponentPool<ParticleForPool>(transform, blowEffectPrefab);
        wheelTrailPool = new ComponentPool<TrailForPool>(transform, wheelTrailPrefab);

        // With 8 players the preload counts come to 24 snowballs, 40 crash effects, 24 blow
        // effects and 48 wheel trails. The subscriptions take no action on completion.
        snowballPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 3, 1)
            .Subscribe(_ =>
            {

            });
        crashEffectPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 5, 1)
            .Subscribe(_ =>
            {

            });
        blowEffectPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 3, 1)
            .Subscribe(_ =>
            {

            });
        // This is twice the three-per-player count used for snowballs and blow effects.
        wheelTrailPool.PreloadAsync(GameRuleController.Instance.PlayerNum * 3 * 2, 1)
            .Subscribe(_ =>
            {

            });
    }
}
