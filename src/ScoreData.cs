/// <summary>
/// Plain holder for one leaderboard entry, as handed to LoadScores callbacks.
/// </summary>
public class ScoreData
{
	public int score;
	public string formattedScore;
	public string userName;
	public string userId;
	
	public ScoreData()
	{
	}
}
