using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's track of collectable gold and fragments (时空轨道碎片系统); one a level prefab, on
/// the level's root so that every piece lies under it. The ball takes a piece off its list when it
/// picks it up.
/// </summary>
public class StageManager : MonoBehaviour
{
    public List<GameObject> golds = new List<GameObject>();
    public List<GameObject> fragments = new List<GameObject>();
}
