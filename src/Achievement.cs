using UnityEngine.SocialPlatforms;

/// <summary>
/// An achievement and how far the player has come in it, in percent.
/// </summary>
public class Achievement : IAchievement
{
	public string id;
	public double percentCompleted;

	public Achievement(string idIn, double percentCompletedIn = 0)
	{
		id = idIn;
		percentCompleted = percentCompletedIn;
	}
}
