/// <summary>
/// One step of building an analytics event from a game event; returns false to drop the event.
/// </summary>
public interface IAnalyticsEventParser
{
	bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent);
}
