/*
 * Colours a character model, keeps a trail at each wheel anchor and follows its controller's
 * events: on a jump or death the current trails are cast off and fresh ones rented, a landing sets
 * their time to 5, and a kill widens them with the controller's scale. Trails come from the pool
 * only after SetColor runs.
 */
using System.Collections.Generic;
using HyperCasual;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class Model : MonoBehaviour
{
    [SerializeField] private List<Transform> trailAnchors;
    private List<TrailForPool> trails = new List<TrailForPool>();
    [SerializeField] private int bodyMaterialIndex;
    [SerializeField] private float trailWidth = 0.1f;
    BallHolderController controller;

    public void SetColor(Color color)
    {
        GetComponent<Renderer>().materials[bodyMaterialIndex].color = color;
        foreach (var anchor in trailAnchors)
        {
            var trail = PoolManager.Instance.wheelTrailPool.Rent();
            trail.transform.position = anchor.position;
            trail.startWidth = trailWidth;
            trail.Init(0, anchor, PoolManager.Instance.wheelTrailPool);
            trails.Add(trail);
        }
    }

    public Color GetColor() => GetComponent<Renderer>().materials[bodyMaterialIndex].color;

    /// <summary>
    /// The model keeps its local transform under the controller and listens to its jump, landing,
    /// death and kill events.
    /// </summary>
    public void RegisterController(BallHolderController controller)
    {
        this.controller = controller;
        transform.SetParent(controller.transform, false);
        controller.OnJumping += CastOffTrail;
        controller.OnLanding += ReactiveTrail;
        controller.OnDead += OnControllerDead;
        gameObject.OnDestroyAsObservable().Subscribe(_ =>
        {
            // Unhooks so the controller does not call a destroyed model.
            controller.OnJumping -= CastOffTrail;
            controller.OnLanding -= ReactiveTrail;
            controller.OnDead -= OnControllerDead;
            controller.OnKillPlayer -= OnControllerKillPlayer;
        });

        controller.OnKillPlayer += OnControllerKillPlayer;
    }

    private void OnControllerDead() => CastOffTrail(Vector3.zero);

    private void OnControllerKillPlayer(int killCount)
    {
        foreach (var trail in trails)
        {
            // Width follows the grown body, e.g. trailWidth 0.1 at scale 2.5 gives 0.25.
            trail.startWidth = trailWidth * controller.transform.localScale.x;
        }
    }

    private void CastOffTrail(Vector3 blowDir)
    {
        foreach (var trail in trails)
        {
            trail.CastOffTrail(6);
        }

        // The old trails are cast off, so the list is emptied before one new trail per anchor is
        // rented.
        trails.Clear();
        foreach (var anchor in trailAnchors)
        {
            var trail = PoolManager.Instance.wheelTrailPool.Rent();
            trail.transform.position = anchor.position;
            trail.Init(0, anchor, PoolManager.Instance.wheelTrailPool);

            // Without a registered controller the width falls back to 1.
            trail.startWidth = controller != null ? trailWidth * controller.transform.localScale.x : 1f;
            trails.Add(trail);
        }
    }

    private void ReactiveTrail()
    {
        foreach (var trail in trails)
        {
            if (trail != null)
            {
                trail.time = 5;
            }
        }
    }
}
