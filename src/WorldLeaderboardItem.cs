/// <summary>
/// Holds a world id and that world's leaderboard id, built by appending the base id to the world
/// id, as InGameFriendScores does for WORLD_6.
/// </summary>
public class WorldLeaderboardItem: DataItem 
{
	private string _worldId;
	private string _leaderboardId;

	public WorldLeaderboardItem (string worldIdIn, string leaderboardBaseIdIn, string idIn): base(idIn) 
	{
		_worldId = worldIdIn;
		_leaderboardId = worldIdIn + leaderboardBaseIdIn;
	}

	public string worldId {
		get {
			return _worldId;
		}
	}

	public string leaderboardId {
		get {
			return _leaderboardId;
		}
	}
}
