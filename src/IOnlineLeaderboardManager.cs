using System;

/// <summary>
/// A leaderboard service that the player signs in to.
/// </summary>
public interface IOnlineLeaderboardManager
{
	event Action<bool> AuthenticationResult;

	bool authenticationFailed { get; }
	bool serviceUnavailable { get; }

	void StartAuthentication();
}
