/*
 * Toggles a set of objects when a player prefab is set up. In-game use activates every entry of
 * hideInGameItems that is not active in the hierarchy, and out-of-game use deactivates those that
 * are active themselves.
 */
using UnityEngine;

public class PlayerItem : MonoBehaviour
{
    public GameObject[] hideInGameItems;

    public void InitPlayerPrefab(bool inGame = true)
    {
        if (inGame)
        {
            foreach (GameObject obj in hideInGameItems)
            {
                // activeInHierarchy is also false under an inactive parent; SetActive(true) still
                // runs then, but the object stays hidden.
                if (!obj.activeInHierarchy)
                {
                    obj.SetActive(true);
                }
            }
        }
        else
        {
            foreach (GameObject obj in hideInGameItems)
            {
                if (obj.activeSelf)
                {
                    obj.SetActive(false);
                }
            }
        }

    }
}
