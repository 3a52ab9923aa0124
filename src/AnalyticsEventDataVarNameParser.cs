/// <summary>
/// Reads the var named prefix + the game event's data + suffix: sets one parameter to its value and
/// another to the data and the value together ("data:value").
/// </summary>
public class AnalyticsEventDataVarNameParser : IAnalyticsEventParser
{
	private string _prefix;
	private string _valueParameter;
	private string _suffix;
	private string _dataValueParameter;

	public AnalyticsEventDataVarNameParser(string prefix, string valueParameter, string suffix, string dataValueParameter)
	{
		_prefix = prefix;
		_valueParameter = valueParameter;
		_suffix = suffix;
		_dataValueParameter = dataValueParameter;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		string data = gameEvent.data != null ? gameEvent.data.ToString() : string.Empty;
		string value = AnalyticsEvent.GetVarValue(_prefix + data + _suffix);
		analyticsEvent.SetParameter(_valueParameter, value);
		analyticsEvent.SetParameter(_dataValueParameter, value != null ? data + ":" + value : null);
		return true;
	}
}
