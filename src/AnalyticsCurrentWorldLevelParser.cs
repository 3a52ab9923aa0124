/// <summary>
/// Sets a parameter to the current world level (the world's id and its level, e.g. "WORLD_1_0"),
/// between a prefix and a suffix.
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
		analyticsEvent.SetParameter(_parameterName, _prefix + world.id + "_" + world.level + _suffix);
		return true;
	}
}
