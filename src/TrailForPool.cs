/*
 * A pooled TrailRenderer follows an anchor transform and returns itself to its ComponentPool once
 * it has been cast off. Init resets the age, sets the trail time and pushes expiry far away.
 * CastOffTrail detaches the trail and arms expiry after the given delay. The OnEnable
 * subscriptions clear and return the object when Result ends, and restore a five-second trail when
 * Game starts.
 */
using UnityEngine;
using UniRx;

[RequireComponent(typeof(TrailRenderer))]
public class TrailForPool : MonoBehaviour {

    ComponentPool<TrailForPool> pool;
    TrailRenderer trail;
    /// <summary>
    /// startWidth and time read 0 and ignore writes until a TrailRenderer has been cached.
    /// </summary>
    public float startWidth {
        get {
            if(trail != null) {
                return trail.startWidth;
            }
            return 0f;
        }
        set {
            if(trail != null) {
                trail.startWidth = value;
            }
        }
    }
    public float time {
        get {
            if(trail != null) {
                return trail.time;
            }
            return 0f;
        }
        set {
            if(trail != null) {
                trail.time = value;
            }
        }
    }


    Transform target;
    float lifetime;
    float deleteTime;
    bool isFirstStart = true;
    CompositeDisposable disposables = new CompositeDisposable();

    void OnEnable() {
        var __ = isFirstStart;
        isFirstStart = false;
        trail = GetComponent<TrailRenderer>();

        StateManager.Result.OnEnd.Subscribe(_ => {
            if(trail != null) {
                trail.time = 0f;
            }
            if(pool != null) {
                pool.Return(this);
            }
        }).AddTo(disposables);
        StateManager.Game.OnStart.Subscribe(_ => {
            if(trail != null) {
                trail.time = 5f;
            }
        }).AddTo(disposables);
    }
    void OnDisable() {
        disposables.Clear();
    }
    void Update() {
        if(trail != null) {
            // The age is compared before it grows, and zeroing time clears the visible trail
            // before the object goes back to the pool.
            if(lifetime > deleteTime) {
                trail.time = 0f;
                if(pool != null) {
                    pool.Return(this);
                }
            }
            lifetime += Time.deltaTime;

            if(target != null) {
                transform.position = target.transform.position;
            }
        }
    }
    public void Init(float lifetime, Transform anchor, ComponentPool<TrailForPool> pool) {
        if(trail == null) {
            trail = GetComponent<TrailRenderer>();
        }
        // This huge delay keeps an attached trail alive until CastOffTrail sets a real one.
        this.deleteTime = 100000000f;
        this.trail.time = lifetime;
        this.lifetime = 0f;
        this.pool = pool;
        target = anchor;
    }
    public void CastOffTrail(float deletetime) {
        target = null;
        this.deleteTime = deletetime;
        this.lifetime = 0f;
    }

}
