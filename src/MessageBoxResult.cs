/*
 * What a message box answered, and what the back key did to the message boxes.
 */
public enum MessageBoxResult
{
    Yes,
    No,
    Cancel,
}

public enum MessageBoxExitResult
{
    NoMessageBox,
    IgnoreExit,
    Success,
}
