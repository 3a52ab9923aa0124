/// <summary>
/// An analytics service that AnalyticsManager hands each built event to.
/// </summary>
public interface IAnalyticsManager
{
	void LogEvent(AnalyticsEvent analyticsEvent);
}
