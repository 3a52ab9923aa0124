/// <summary>
/// Turns two parameters into one: the first one's value becomes the key, the second one's value its
/// value. Unless kept, the two parameters are removed.
/// </summary>
public class AnalyticsParameterKeyValueParser : IAnalyticsEventParser
{
	private string _keyParameter;
	private string _valueParameter;
	private bool _keepParameters;

	public AnalyticsParameterKeyValueParser(string keyParameter, string valueParameter, bool keepParameters)
	{
		_keyParameter = keyParameter;
		_valueParameter = valueParameter;
		_keepParameters = keepParameters;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		string key = analyticsEvent.GetParameter(_keyParameter);
		string value = analyticsEvent.GetParameter(_valueParameter);

		if(!_keepParameters)
		{
			analyticsEvent.parameters.Remove(_keyParameter);
			analyticsEvent.parameters.Remove(_valueParameter);
		}

		analyticsEvent.SetParameter(key, value);
		return true;
	}
}
