/*
 * Wraps a pooled particle effect. Play restarts its particle systems and records the pool, the
 * lifetime and an optional target. Update then follows the target and hands the object back to the
 * pool once the lifetime has passed. A Title start also sends it back.
 */
using UnityEngine;
using UniRx;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleForPool : MonoBehaviour
{
    private ComponentPool<ParticleForPool> pool;

    public ParticleSystem[] particles;
    private Transform target;
    private float time;
    private float deleteTime;
    private bool isFirstStart = true;
    private void OnEnable()
    {
        // Setup and the Title subscription run only on the first enable, so reuse from the pool
        // adds no extra subscriptions.
        if (!isFirstStart) { return; }
        isFirstStart = false;
        if(particles[0] == null)
        {
            particles[0] = GetComponent<ParticleSystem>();
        }
        StateManager.Title.OnStart.Subscribe(_ =>
        {
            if (pool != null)
                pool.Return(this);
        }).AddTo(this);
    }
    private void Update()
    {
        if (time > deleteTime)
        {
            if (pool != null)
                pool.Return(this);
        }

        time += Time.deltaTime;

        if (target != null)
            transform.position = target.transform.position;
    }

    public void Play(float deleteTime, ComponentPool<ParticleForPool> pool, Transform target)
    {
        if (particles[0] == null)
        {
            particles[0] = GetComponent<ParticleSystem>();
        }
        time = 0;
        this.deleteTime = deleteTime;
        this.pool = pool;
        this.target = target;
        foreach (var particle in particles)
        {
            // Stopping first makes each system restart from the beginning even if it is still
            // playing.
            particle.Stop();
            particle.Play();
        }
    }


}
