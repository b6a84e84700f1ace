/*
 * Where the settings assets of the HyperCasual managers lie under Resources.
 */
namespace HyperCasual.Settings
{
    public static class SettingsPath
    {
        public const string ResourcesFolder = "HyperCasualSettings";
    }
}
