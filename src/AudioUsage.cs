/// <summary>
/// Where a sound is used; AudioName constants are grouped by it, one group per audio folder.
/// </summary>
public enum AudioUsage
{
    Common,
    InGameAudio,
    MainMenuAudio,
}
