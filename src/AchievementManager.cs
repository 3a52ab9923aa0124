/// <summary>
/// Holds the achievement service in use.
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
	public IAchievementManager achievementManagerImplementation { get; set; }
}
