/// <summary>
/// Accepts every analytics call and discards it; EnableDebug is stored but never read.
/// </summary>
public class DummyAnalytisProvider : IAnalyticsProvider
{
    public bool EnableDebug
    {
        get;
        set;
    }

    public void SendEvent(object obj)
    {

    }

    public void SendStandardEvent(object obj)
    {

    }
}
