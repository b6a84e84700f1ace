/*
 * Destroys its own GameObject in Start, so the serialized buttons and texts are never wired up or
 * shown at runtime.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUI : MonoBehaviour
{
    [SerializeField]
    private Button SnowballMotionButton;
    [SerializeField]
    private Text SnowballMotionText;
    [SerializeField]
    private Button StageShrinkModeButton;
    [SerializeField]
    private Text StageShrinkText;
    [SerializeField]
    private Button OpenRouletteButton;

    private void Start()
    {
        Destroy(gameObject);
    }
}
