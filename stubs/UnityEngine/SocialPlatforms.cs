// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces and enums.
namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }
	/// <summary>
	/// Unlike Unity's interfaces, ILocalUser and IAchievement declare no members.
	/// </summary>
	public interface ILocalUser { }
	public interface IAchievement { }
	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		TimeScope timeScope { get; set; }
	}
}
