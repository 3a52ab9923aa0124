using System;

/// <summary>
/// Keeps the event only when a parameter's value is in the set (or, excluding, only when it is not);
/// can remove the parameter.
/// </summary>
public class AnalyticsParameterValueSetParser : IAnalyticsEventParser
{
	private string _parameterName;
	private string[] _values;
	private bool _removeParameter;
	private bool _exclude;

	public AnalyticsParameterValueSetParser(string parameterName, string[] values, bool removeParameter, bool exclude)
	{
		_parameterName = parameterName;
		_values = values;
		_removeParameter = removeParameter;
		_exclude = exclude;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		string value = analyticsEvent.GetParameter(_parameterName);
		bool inSet = value != null && Array.IndexOf(_values, value) >= 0;

		if(_removeParameter)
		{
			analyticsEvent.parameters.Remove(_parameterName);
		}

		return inSet != _exclude;
	}
}
