/*
 * Scene names.
 */
namespace ProjectConstants {
    /// <summary>
    /// Each value is the name of a scene, and loading by name needs it to match exactly, case
    /// included.
    /// </summary>
    public static class Scenes {
        public const string ResultUI = "ResultUI";
        public const string SettingUI = "SettingUI";
        public const string MainGame = "MainGame";
    }
}
