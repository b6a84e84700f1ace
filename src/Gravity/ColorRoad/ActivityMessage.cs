/*
 * Enumerations for missions: the result codes of a mission action, a mission's progress state, and
 * the kind of mission.
 */
namespace Gravity.ColorRoad
{
    public enum MissionResult
    {
        Success,
        InvalidMissionID,
        UncompletedMission,
        AlreadyClaimed,
        NeedOnline,
    }

    public enum MissionState
    {
        Uncompleted,
        Completed,
        Claimed,
    }

    public enum MissionType
    {
        Storyline,
        Level,
        Daily,
        Star,
        Activity,
    }
}
