/// <summary>
/// How a level shows in the level choice: not yet reachable, the next to play, or finished.
/// </summary>
public enum LevelViewState
{
    Lock,
    Current,
    Completed,
}
