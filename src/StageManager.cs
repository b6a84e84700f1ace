using UnityEngine;

/// <summary>
/// The level's track of collectable gold and fragments (时空轨道碎片系统); one a level prefab.
/// </summary>
public class StageManager : MonoBehaviour
{
}
