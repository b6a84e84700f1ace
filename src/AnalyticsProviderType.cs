/// <summary>
/// The analytics service an AnalyticsManager is set up for.
/// </summary>
public enum AnalyticsProviderType
{
    VIGame,
}
