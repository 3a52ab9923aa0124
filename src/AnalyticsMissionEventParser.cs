/// <summary>
/// Reads a completed mission (the game event's data): sets its id and the number of games it was
/// active (its var "<missionId>GamesActive") as parameters, and can append its id to the event's name.
/// </summary>
public class AnalyticsMissionEventParser : IAnalyticsEventParser
{
	private string _missionIdParameter;
	private string _gamesActiveParameter;
	private bool _addToName;

	public AnalyticsMissionEventParser(string missionIdParameter, string gamesActiveParameter, bool addToName)
	{
		_missionIdParameter = missionIdParameter;
		_gamesActiveParameter = gamesActiveParameter;
		_addToName = addToName;
	}

	public bool Parse(BaseEvent gameEvent, AnalyticsEvent analyticsEvent)
	{
		Mission mission = gameEvent.data as Mission;
		if(mission == null)
		{
			return false;
		}

		analyticsEvent.SetParameter(_missionIdParameter, mission.id);
		analyticsEvent.SetParameter(_gamesActiveParameter, AnalyticsEvent.GetVarValue(mission.id + "GamesActive"));
		if(_addToName)
		{
			analyticsEvent.name += mission.id;
		}
		return true;
	}
}
