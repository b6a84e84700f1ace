/*
 * Contract that decides whether an adapter targets a given event key.
 */
namespace HyperCasual.Analytics.Adapters
{
    public interface EventKeyFilter
    {
        bool IsTargetEventKey(IEventKey eventKey);
    }
}
