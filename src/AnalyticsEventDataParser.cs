/// <summary>
/// Sets a parameter to the game event's data, after a prefix, and can append it to the event's name.
/// </summary>
public class AnalyticsEventDataParser : IAnalyticsEventParser
{
	private string _parameterName;
	private string _prefix;
	private bool _addToName;

	public AnalyticsEventDataParser(string parameterName, string prefix, bool addToName)
	{
		_parameterName = parameterName;
		_prefix = prefix;
		_addToName = addToName;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		string value = _prefix + (gameEvent.data != null ? gameEvent.data.ToString() : string.Empty);
		analyticsEvent.SetParameter(_parameterName, value);
		if(_addToName)
		{
			analyticsEvent.name += value;
		}
		return true;
	}
}
