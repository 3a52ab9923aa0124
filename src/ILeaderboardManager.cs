using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// A leaderboard service that LeaderboardManager hands its calls to.
/// </summary>
public interface ILeaderboardManager
{
	GameObject gameObject { get; }
	Transform transform { get; }

	void Initialize();
	void RegisterLeaderboard(string leaderboardId);
	void ReportScore(string leaderboardId, long score);
	int GetLastSynchedScore(string leaderboardId);
	void LoadScores(string leaderboardId, Action<ScoreData[]> callback, UserScope userScope, TimeScope timeScope);
	void ShowLeaderboard(string leaderboardId);
}
