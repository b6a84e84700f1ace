/*
 * An objective fed KPI events as a type and an integer value, exposing a tag and its completion.
 */
namespace Gravity.ColorRoad
{
    public interface IObjective
    {
        object Tag { get; }
        bool Completed { get; }
        void ReceiveEvent(KPIType type, int value);
        void OnComplete();
    }
}
