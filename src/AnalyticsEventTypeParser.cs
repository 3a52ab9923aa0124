/// <summary>
/// Sets the event's type (for example "Business" for a purchase).
/// </summary>
public class AnalyticsEventTypeParser : IAnalyticsEventParser
{
	private string _type;

	public AnalyticsEventTypeParser(string type)
	{
		_type = type;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		analyticsEvent.type = _type;
		return true;
	}
}
