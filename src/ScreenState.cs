/*
 * Where the ColorRoad game is: main menu, level choice, in a level or on the settlement screen.
 */
public enum ScreenState
{
    None,
    InMenu,
    InLevelMenu,
    InGame,
    Settlement,
}
