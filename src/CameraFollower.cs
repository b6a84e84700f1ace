using UnityEngine;

/// <summary>
/// Keeps the camera at its starting offset from the player's ball; ResetCamera takes up the ball
/// of a newly loaded level.
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public Transform target;
    public float smooth = 5f;

    private Vector3 offset;
    private bool hasOffset;

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        if (!hasOffset)
        {
            offset = transform.position - target.position;
            hasOffset = true;
        }

        transform.position = Vector3.Lerp(transform.position, target.position + offset, smooth * Time.deltaTime);
    }

    public void ResetCamera()
    {
        InGameController controller = InGameController.Instance;
        if (controller != null && controller.PlayerTransform != null)
        {
            target = controller.PlayerTransform;
        }

        if (target != null && hasOffset)
        {
            transform.position = target.position + offset;
        }
    }
}
