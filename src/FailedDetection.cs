using UnityEngine;

/// <summary>
/// The floor under a level whose touch fails the run (失败眩晕碎片).
/// </summary>
public class FailedDetection : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        InGameController controller = InGameController.Instance;
        if (controller.CurrentScreenState != ScreenState.InGame || !collision.gameObject.CompareTag("Player"))
            return;
        // WinOrLose is set first: the Settlement state reads it.
        controller.PlayCollideFloorEffect();
        controller.settleMentViewModel.WinOrLose = false;
        controller.CurrentScreenState = ScreenState.Settlement;
    }
}
