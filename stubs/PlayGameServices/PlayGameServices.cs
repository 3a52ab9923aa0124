// Stand-in for the Play Game Services plugin (Android): signs in one local player, keeps the best
// score reported to each leaderboard (in a file in the save folder, so they outlast a restart) and
// returns them when loaded, keeps unlocked achievements and records when a leaderboard is shown.
// Answers come through GPGManager's events a frame later. Only a test's own
// call signs out or makes sign-in fail.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class PlayGameServices
{
	public const string LOCAL_PLAYER_ID = "local_player";
	public const string LOCAL_PLAYER_NAME = "Player";

	/// <summary>Test hook: while true, sign-in fails.</summary>
	public static bool signInFails;

	public static List<string> shownLeaderboards = new List<string>();
	public static List<string> unlockedAchievements = new List<string>();

	private static bool _signedIn;
	private static string _scoresFile { get { return Path.Combine(Application.persistentDataPath, "PlayGameServicesScores.json"); } }

	private static Dictionary<string, long> _LoadScores()
	{
		return File.Exists(_scoresFile) ? JsonSerializer.Deserialize<Dictionary<string, long>>(File.ReadAllText(_scoresFile)) : new Dictionary<string, long>();
	}

	public static bool isSignedIn()
	{
		return _signedIn;
	}

	public static void authenticate()
	{
		PluginCallbacks.Later(() =>
		{
			if(signInFails)
			{
				GPGManager.RaiseAuthenticationFailed("SIGN_IN_FAILED");
			}
			else
			{
				_signedIn = true;
				GPGManager.RaiseAuthenticationSucceeded(LOCAL_PLAYER_ID);
			}
		});
	}

	/// <summary>Signs the player out (the game itself never calls this; a test does).</summary>
	public static void signOut()
	{
		_signedIn = false;
		GPGManager.RaiseUserSignedOut();
	}

	public static string getLocalPlayerName()
	{
		return LOCAL_PLAYER_NAME;
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Debug.Log("PlayGameServices: submitScore " + leaderboardId + " " + score);
		PluginCallbacks.Later(() =>
		{
			if(!_signedIn)
			{
				GPGManager.RaiseSubmitScoreFailed(leaderboardId, "NOT_SIGNED_IN");
				return;
			}
			Dictionary<string, long> scores = _LoadScores();
			long best;
			if(!scores.TryGetValue(leaderboardId, out best) || score > best)
			{
				scores[leaderboardId] = score;
				File.WriteAllText(_scoresFile, JsonSerializer.Serialize(scores));
			}
			GPGManager.RaiseSubmitScoreSucceeded(leaderboardId, score);
		});
	}

	public static void loadScores(string leaderboardId, bool friendsOnly)
	{
		PluginCallbacks.Later(() =>
		{
			if(!_signedIn)
			{
				GPGManager.RaiseLoadScoresFailed(leaderboardId, "NOT_SIGNED_IN");
				return;
			}
			List<GPGScore> scores = new List<GPGScore>();
			long best;
			if(_LoadScores().TryGetValue(leaderboardId, out best))
			{
				scores.Add(new GPGScore(LOCAL_PLAYER_ID, LOCAL_PLAYER_NAME, best));
			}
			GPGManager.RaiseLoadScoresSucceeded(leaderboardId, scores);
		});
	}

	public static void unlockAchievement(string achievementId)
	{
		if(_signedIn && !unlockedAchievements.Contains(achievementId))
		{
			unlockedAchievements.Add(achievementId);
		}
	}

	public static List<string> getUnlockedAchievements()
	{
		return new List<string>(unlockedAchievements);
	}

	public static void resetAchievements()
	{
		unlockedAchievements.Clear();
	}

	public static void showLeaderboard(string leaderboardId)
	{
		Debug.Log("PlayGameServices: showLeaderboard " + leaderboardId);
		shownLeaderboards.Add(leaderboardId);
	}

	public static void showAchievements()
	{
		Debug.Log("PlayGameServices: showAchievements");
	}
}
