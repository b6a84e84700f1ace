// State field of PlatformAnimation; no value of it is read anywhere.
public enum HorizontalMoveState
{
}
