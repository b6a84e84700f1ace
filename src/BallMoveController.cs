using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the player's ball is in a run.
/// </summary>
public enum BallState
{
    Initial,
}

/// <summary>
/// The player's ball of a level (tagged "Player"); InGameController puts it back to Initial when a
/// run starts. While the run is in play the joystick rolls it; a wall ("Wall" tag) plays the hit
/// effect, the level's goal ("Destination" tag) wins the run, and the gold and fragments of the
/// level's StageManager are picked up.
/// </summary>
public class BallMoveController : MonoBehaviour
{
    public BallState currentState;
    public float speed = 5f;

    private Rigidbody body;

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (InGameController.Instance.CurrentScreenState != ScreenState.InGame)
            return;
        // The stick's x and y roll the ball over the ground's x and z; gravity keeps its own speed.
        Vector2 input = GameInput.Instance.JoystickInput;
        body.velocity = new Vector3(input.x * speed, body.velocity.y, input.y * speed);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (InGameController.Instance.CurrentScreenState != ScreenState.InGame)
            return;
        if (collision.gameObject.CompareTag("Wall"))
            InGameController.Instance.PlayCollideWallEffect(collision.contacts[0].point);
    }

    private void OnTriggerEnter(Collider other)
    {
        InGameController controller = InGameController.Instance;
        if (controller.CurrentScreenState != ScreenState.InGame)
            return;
        if (other.CompareTag("Destination"))
        {
            // WinOrLose is set first: the Settlement state reads it.
            controller.PlayTriumphEffect();
            controller.settleMentViewModel.WinOrLose = true;
            controller.CurrentScreenState = ScreenState.Settlement;
            return;
        }

        StageManager stage = other.GetComponentInParent<StageManager>();
        if (stage == null)
            return;
        if (stage.golds.Remove(other.gameObject))
            PickUp(controller.tempCollection.GoldNames, other.gameObject);
        else if (stage.fragments.Remove(other.gameObject))
            PickUp(controller.tempCollection.FragmentNames, other.gameObject);
    }

    private void PickUp(List<string> names, GameObject piece)
    {
        if (!names.Contains(piece.name))
            names.Add(piece.name);
        Destroy(piece);
    }
}
