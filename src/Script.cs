/*
 * A path tile of a QQCMG level: set hited when the ball passes within reach of it, Used once it is
 * painted and counted, and isHasDiamond while a boss-level diamond sits on it.
 */
using UnityEngine;

public class Script : MonoBehaviour {
    public bool hited;
    public bool Used;
    public bool isHasDiamond;
}
