/*
 * An IObjective that also reports and handles completion of the current level, apart from
 * Completed.
 */
namespace Gravity.ColorRoad
{
    public interface ILevelObjective : IObjective
    {
        void OnCurrentComplete();
        bool CurrentLevelCompleted { get; }
    }
}
