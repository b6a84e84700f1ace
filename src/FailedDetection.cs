using UnityEngine;

/// <summary>
/// The floor under a level whose touch fails the run (失败眩晕碎片).
/// </summary>
public class FailedDetection : MonoBehaviour
{
}
