/// <summary>
/// Holds three menu name constants and one MessageBoxArgs created on the first read of
/// DummyMsgBoxArgs; later reads return that same instance.
/// </summary>
public class ScreenPanelsContainer
{
    public const string MainMenu = "MainMenu";
    public const string SkinMenu = "SkinMenu";
    public const string GameAssetsMenu = "GameAssetsMenu";
    private static MessageBoxManager.MessageBoxArgs dummyMsgBoxArgs;
    public static MessageBoxManager.MessageBoxArgs DummyMsgBoxArgs
    {
        get
        {
            if (dummyMsgBoxArgs != null)
            {
                return dummyMsgBoxArgs;
            }
            // for exit message box.
            return dummyMsgBoxArgs = new MessageBoxManager.MessageBoxArgs();
        }
    }
}
