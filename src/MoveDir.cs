// Axis that PingPongAni and HorizontalStayAndMove move along.
public enum MoveDir
{
    X,
    Y,
    Z
}
