/// <summary>
/// Sets a parameter to a var's value, and can append the value to the event's name.
/// </summary>
public class AnalyticsEventVarParser : IAnalyticsEventParser
{
	private string _parameterName;
	private string _varName;
	private bool _addToName;

	public AnalyticsEventVarParser(string parameterName, string varName, bool addToName)
	{
		_parameterName = parameterName;
		_varName = varName;
		_addToName = addToName;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		string value = AnalyticsEvent.GetVarValue(_varName);
		analyticsEvent.SetParameter(_parameterName, value);
		if(_addToName && value != null)
		{
			analyticsEvent.name += value;
		}
		return true;
	}
}
