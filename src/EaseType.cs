/// <summary>
/// MoveCube 的缓动方式
/// </summary>
public enum EaseType
{
    Linear,
    EaseIn,
    EaseOut,
    EaseInOut,
}
