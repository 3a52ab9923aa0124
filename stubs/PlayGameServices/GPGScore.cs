// Stand-in for the Play Game Services plugin's score entry.
public class GPGScore
{
	public string playerId;
	public string displayName;
	public long value;

	public GPGScore(string playerId, string displayName, long value)
	{
		this.playerId = playerId;
		this.displayName = displayName;
		this.value = value;
	}
}
