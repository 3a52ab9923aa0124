/// <summary>
/// A mission row of a world's list: varName is the mission slot ("&lt;world&gt;ActiveMission1").
/// </summary>
public class ActiveMission : MenuDataItem
{
	public string varName;

	public ActiveMission(string varNameIn, string idIn) : base(idIn)
	{
		varName = varNameIn;
	}
}
