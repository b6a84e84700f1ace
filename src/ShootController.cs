/*
 * Calls the holder's Shoot on each Game-state frame in which the left mouse button is released.
 */
using UnityEngine;
using UniRx;

[RequireComponent(typeof(BallHolderController))]
public class ShootController : MonoBehaviour
{
    [SerializeField] BallHolderController player;
    
    void Start()
    {
        // Replaces any serialized reference with the required sibling component.
        player = GetComponent<BallHolderController>();

        StateManager.Game.OnUpdate.Subscribe(_ =>
        {
            if (Input.GetMouseButtonUp(0))
            {
                player.Shoot();
            }
        });
    }
}
