/*
 * Rotates this object to face the player's swipe direction during CountDown and Game, and resets
 * its yaw to 135 degrees whenever Title starts.
 */
using UnityEngine;
using UniRx;

public class InputDirector : MonoBehaviour
{
    [SerializeField] Transform target;
    [SerializeField] SwipeController input;

    // Start is called before the first frame update
    void Start()
    {
        StateManager.Title.OnStart.Subscribe(_ => {
            transform.rotation = Quaternion.Euler(0, 135, 0);
        })
        ;

        StateManager.CountDown.OnUpdate.Merge(StateManager.Game.OnUpdate)
            .Subscribe(_ => { transform.LookAt(transform.position + input.Direction); })
        ;
    }
}
