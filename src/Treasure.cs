using UnityEngine;

/// <summary>
/// The chest on the last tower: bullets lower TreasureHealth, and at zero it leaves the tower and
/// is destroyed, so the tower can count as cleared.
/// </summary>
public class Treasure : MonoBehaviour
{
    public int TreasureHealth = 5;

    void Update()
    {
        if (TreasureHealth <= 0)
        {
            transform.parent = null;
            Destroy(this.gameObject);
        }
    }
}
