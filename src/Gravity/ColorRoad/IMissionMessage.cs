/*
 * A mission's ID, progress value and MissionState, all with public setters.
 */
namespace Gravity.ColorRoad
{
    public interface IMissionMessage
    {
        int MissionID { get; set; }
        int CurrentValue { get; set; }
        MissionState State { get; set; }
    }
}
