// Kind of motion PlatformAnimation plays.
public enum AnimationType
{
    Horizontal,
    Vertical,
    Lift,
    Rotator
}
