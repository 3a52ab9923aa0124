/// <summary>
/// Connects leaderboards. When leaderboards are enabled, it picks a PlayStoreManager, reusing the
/// achievement manager's implementation if it is one, and assigns it to LeaderboardManager. It then
/// maps six world keys to platform ids, initializes the manager and registers the same six keys.
/// When the setting is off, it reports FAILED and returns at once.
/// </summary>
public class InitLeaderboardCommand : AbstractCommand
{
	public InitLeaderboardCommand()
	{
	}
	
	public override void Execute()
	{
		if(!Singleton<SettingsManager>.Instance.useLeaderboard)
		{
			_CommandDone(FAILED);
			return;
		}

		PlayStoreManager leaderboardImplementation;

		// the leaderboard implementation is best connected to achievements. so we try to use the same instance which is used for achievements
		if(Singleton<AchievementManager>.exists && Singleton<AchievementManager>.Instance.achievementManagerImplementation != null && Singleton<AchievementManager>.Instance.achievementManagerImplementation is PlayStoreManager)
		{
			// The is check accepts only a PlayStoreManager, so any other achievement
			// implementation leads to the else branch creating a new object.
			leaderboardImplementation = (PlayStoreManager)Singleton<AchievementManager>.Instance.achievementManagerImplementation;
		}
		else
		{
			// create a new one
			leaderboardImplementation = WBTools.CreateMonoBehaviourObject<PlayStoreManager>();
		}

		// set the leaderboard implementation in manager
		Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation = leaderboardImplementation;
				
		// set the aliases for the leaderboards. for each leaderboard we need the id from the platform (google play)
		leaderboardImplementation.RegisterLeaderboardAlias("WORLD_1" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId, "YOUR_LEADERBOARD_ID_WORLD_1");
		// Each key is the world name followed by worldHeightLeaderboardBaseId; with a base id of
		// "_H", world 2's key would be "WORLD_2_H". RegisterLeaderboard below builds its keys the
		// same way, so the two lists must stay in step.
		leaderboardImplementation.RegisterLeaderboardAlias("WORLD_2" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId, "YOUR_LEADERBOARD_ID_WORLD_2");
		leaderboardImplementation.RegisterLeaderboardAlias("WORLD_3" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId, "YOUR_LEADERBOARD_ID_WORLD_3");
		leaderboardImplementation.RegisterLeaderboardAlias("WORLD_4" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId, "YOUR_LEADERBOARD_ID_WORLD_4");
		leaderboardImplementation.RegisterLeaderboardAlias("WORLD_5" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId, "YOUR_LEADERBOARD_ID_WORLD_5");
		leaderboardImplementation.RegisterLeaderboardAlias("WORLD_6" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId, "YOUR_LEADERBOARD_ID_WORLD_6");
		
		if(Singleton<LeaderboardManager>.exists && Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation != null)
		{
			// The implementation is placed under the manager's transform before Initialize is
			// called.
			Singleton<LeaderboardManager>.Instance.leaderboardManagerImplementation.transform.parent = Singleton<LeaderboardManager>.Instance.transform;

			// Initialize runs before the six RegisterLeaderboard calls, and by then every alias
			// above is already registered on the implementation.
			Singleton<LeaderboardManager>.Instance.Initialize();
			Singleton<LeaderboardManager>.Instance.RegisterLeaderboard("WORLD_1" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
			Singleton<LeaderboardManager>.Instance.RegisterLeaderboard("WORLD_2" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
			Singleton<LeaderboardManager>.Instance.RegisterLeaderboard("WORLD_3" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
			Singleton<LeaderboardManager>.Instance.RegisterLeaderboard("WORLD_4" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
			Singleton<LeaderboardManager>.Instance.RegisterLeaderboard("WORLD_5" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
			Singleton<LeaderboardManager>.Instance.RegisterLeaderboard("WORLD_6" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId);
		}

		_CommandDone(SUCCESS);
	}
}
