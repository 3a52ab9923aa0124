using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Hands leaderboard calls to the service in use, starts sign-in, and at the end of each round
/// reports the tower's height to the current world's height leaderboard.
/// </summary>
public class LeaderboardManager : Singleton<LeaderboardManager>
{
	private List<string> _leaderboardIds = new List<string>();
	private bool _initialized;

	public ILeaderboardManager leaderboardManagerImplementation { get; set; }

	#region Public interface
	public void Initialize()
	{
		if(_initialized)
		{
			return;
		}

		DontDestroyOnLoad(this);

		// Remembers across runs that the player turned sign-in down, so it is not asked again at start.
		Singleton<VarManager>.Instance.RegisterVar<bool>(new VarData<bool>("AUTHENTICATION_CANCELLED", false));
		Singleton<SaveDataManager>.Instance.RegisterVar("AUTHENTICATION_CANCELLED");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("AUTHENTICATION_CANCELLED");

		leaderboardManagerImplementation.Initialize();

		if(leaderboardManagerImplementation is IOnlineLeaderboardManager)
		{
			((IOnlineLeaderboardManager)leaderboardManagerImplementation).StartAuthentication();
		}

		Singleton<EventManager>.Instance.AddEventListener(GameEvent.NORMAL_GAME_ENDED, _HandleGameEnded);

		_initialized = true;
	}

	private void OnDestroy()
	{
		if(_initialized && Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.NORMAL_GAME_ENDED, _HandleGameEnded);
		}
	}

	public void RegisterLeaderboard(string leaderboardId)
	{
		_leaderboardIds.Add(leaderboardId);
		leaderboardManagerImplementation.RegisterLeaderboard(leaderboardId);
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		leaderboardManagerImplementation.ShowLeaderboard(leaderboardId);
	}

	public void LoadScores(string leaderboardId, Action<ScoreData[]> callback, UserScope userScope, TimeScope timeScope)
	{
		leaderboardManagerImplementation.LoadScores(leaderboardId, callback, userScope, timeScope);
	}
	#endregion

	#region Handlers
	private void _HandleGameEnded(BaseEvent evt)
	{
		string leaderboardId = Singleton<WorldManager>.Instance.currentWorld.id + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId;

		if(!_leaderboardIds.Contains(leaderboardId))
		{
			return;
		}

		// Only a height above the best one the leaderboard already has is reported.
		long height = (long)Singleton<VarManager>.Instance.GetVar<float>("Score_MaxInGame");
		if(height > leaderboardManagerImplementation.GetLastSynchedScore(leaderboardId))
		{
			leaderboardManagerImplementation.ReportScore(leaderboardId, height);
		}
	}
	#endregion
}
