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
/// run starts.
/// </summary>
public class BallMoveController : MonoBehaviour
{
    public BallState currentState;
}
