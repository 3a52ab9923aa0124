/// <summary>
/// Sets a parameter to the value of a var whose name is another parameter's value joined to a fixed
/// part (the parameter's value first, or the fixed part first).
/// </summary>
public class AnalyticsParameterVarNameParser : IAnalyticsEventParser
{
	private string _parameterName;
	private string _varNameParameter;
	private string _varNamePart;
	private bool _parameterFirst;

	public AnalyticsParameterVarNameParser(string parameterName, string varNameParameter, string varNamePart, bool parameterFirst)
	{
		_parameterName = parameterName;
		_varNameParameter = varNameParameter;
		_varNamePart = varNamePart;
		_parameterFirst = parameterFirst;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		string parameterValue = analyticsEvent.GetParameter(_varNameParameter);
		if(parameterValue != null)
		{
			string varName = _parameterFirst ? parameterValue + _varNamePart : _varNamePart + parameterValue;
			analyticsEvent.SetParameter(_parameterName, AnalyticsEvent.GetVarValue(varName));
		}
		return true;
	}
}
