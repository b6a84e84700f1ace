/*
 * Analytics events of the ColorRoad game; AnalyticsManager sends each as its type name with one
 * property a public field.
 */

/// <summary>
/// A level was chosen in the level choice.
/// </summary>
public class LevelChoose
{
    public string levelID;
}

/// <summary>
/// An avatar was bought in the avatar shop.
/// </summary>
public class GetCharacterAvater
{
    public string itemID;
}
