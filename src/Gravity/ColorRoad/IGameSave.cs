/*
 * A save format: Load reads its documents, Update fills it from the previous format's save and
 * returns whether that worked, and Setup installs it.
 */
namespace Gravity.ColorRoad
{
    public interface IGameSave
    {
        void Load();
        bool Update(IGameSave last);
        void Setup();
        string VersionString { get; }

    }
}
