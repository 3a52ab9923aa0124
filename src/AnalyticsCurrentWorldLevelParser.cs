/// <summary>
/// Sets a parameter to the current world level, between a prefix and a suffix.
/// </summary>
public class AnalyticsCurrentWorldLevelParser : IAnalyticsEventParser
{
	private string _prefix;
	private string _suffix;
	private string _parameterName;

	public AnalyticsCurrentWorldLevelParser(string prefix, string suffix, string parameterName)
	{
		_prefix = prefix;
		_suffix = suffix;
		_parameterName = parameterName;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		World world = Singleton<WorldManager>.Instance.currentWorld;
		analyticsEvent.SetParameter(_parameterName, _prefix + world.id + _suffix);
		return true;
	}
}
