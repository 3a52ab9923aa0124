/// <summary>
/// A score that a leaderboard has taken.
/// </summary>
public class LeaderboardScore
{
	public string leaderboardId { get; private set; }
	public long score { get; private set; }

	public LeaderboardScore(string leaderboardIdIn, long scoreIn)
	{
		leaderboardId = leaderboardIdIn;
		score = scoreIn;
	}
}
