/// <summary>
/// When a parameter compares to the given value as asked, sets another parameter to a var's value;
/// when it does not, the event is dropped if the condition is required.
/// </summary>
public class AnalyticsEventConditionalVarParser : IAnalyticsEventParser
{
	private string _parameterName;
	private string _varName;
	private string _conditionParameter;
	private bool _conditionValue;
	private ComparisonType _comparison;
	private bool _required;

	public AnalyticsEventConditionalVarParser(string parameterName, string varName, string conditionParameter, bool conditionValue, ComparisonType comparison, bool required)
	{
		_parameterName = parameterName;
		_varName = varName;
		_conditionParameter = conditionParameter;
		_conditionValue = conditionValue;
		_comparison = comparison;
		_required = required;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		bool value;
		bool holds = bool.TryParse(analyticsEvent.GetParameter(_conditionParameter), out value) && _comparison == ComparisonType.EQUAL && value == _conditionValue;

		if(holds)
		{
			analyticsEvent.SetParameter(_parameterName, AnalyticsEvent.GetVarValue(_varName));
		}

		return holds || !_required;
	}
}
