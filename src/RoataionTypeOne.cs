/// <summary>
/// MoveCube 的运动方式
/// </summary>
public enum RoataionTypeOne
{
    MoveLeft,
    MoveRight,
    MoveLeftRight,
    MoveLeftUp,
    MoveRightUp,
    Rotate,
}
