using UnityEngine.SocialPlatforms;

/// <summary>
/// A leaderboard of the Play Game Services, with the scope of the scores to load from it.
/// </summary>
public class GPGLeaderboard : ILeaderboard
{
	public string id { get; set; }
	public UserScope userScope { get; set; }
	public TimeScope timeScope { get; set; }

	public GPGLeaderboard()
	{
	}

	public override string ToString()
	{
		return id;
	}
}
