/*
 * Connects the game's achievement and leaderboard interfaces to Play Games. Game-side ids are
 * mapped through alias tables to Play ids, and remote work runs as commands on a CommandQueue.
 * Until authentication succeeds, commands are held in a list; they move into the queue in arrival
 * order once the authenticate command reports success. Initialize must run before any other call,
 * because it creates the queue, the leaderboard cache and the local achievement manager. The
 * sign-in outcome is kept in the AUTHENTICATION_CANCELLED var and raised through
 * AuthenticationResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayStoreManager : MonoBehaviour, IAchievementManager, ILeaderboardManager, IOnlineLeaderboardManager
{
	/// <summary>
	/// Event name dispatched through EventManager, carrying the signed-in ILocalUser, when
	/// authentication succeeds with a non-null result.
	/// </summary>
	public const string USER_AUTHENTICATED = "GAMECENTER_USER_AUTHENTICATED";
	
	private ILocalUser _currentUser;
	private Dictionary<string, ILeaderboard> _leaderboards;
	/// <summary>
	/// Map game-side ids to Play ids for leaderboards and achievements. Add throws on a duplicate
	/// id, and every lookup uses the indexer, so an unregistered id throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, string> _leaderboardAliases = new Dictionary<string, string>();
	private Dictionary<string, string> _achievementAliases = new Dictionary<string, string>();
	/// <summary>
	/// Commands waiting for authentication, in the order they were requested; _HandleAuthenticated
	/// empties this list.
	/// </summary>
	private List<ICommand> _authenticatedCommands = new List<ICommand>();
	private CommandQueue _commandQueue;
	private IAchievementManager _localAchievementManager;
	private bool _initialized;
	
	public event Action<bool> AuthenticationResult;
	
	
	public ILocalUser currentUser { get { return _currentUser; } }
	public bool authenticationFailed { get; private set; }
	public bool serviceUnavailable { get; private set; }
	
	
	GameObject ILeaderboardManager.gameObject { get { return base.gameObject; } }
	Transform ILeaderboardManager.transform { get { return base.transform; } }
	GameObject IAchievementManager.gameObject { get { return base.gameObject; } }
	Transform IAchievementManager.transform { get { return base.transform; } }
	
	public void Initialize()
	{
		if (_initialized)
		{
			return;
		}
		
		_leaderboards = new Dictionary<string, ILeaderboard>();

		_commandQueue = new CommandQueue(true, null, _HandleError);
		_commandQueue.Start();

		// Starts as failed, so every authenticated command is buffered until the first sign-in
		// succeeds.
		authenticationFailed = true;
		serviceUnavailable = false;
		
		// Local achievements live on a child object, so they share this object's lifetime;
		// ReportProgress and ResetAchievements update them whatever the remote state.
		_localAchievementManager = WBTools.CreateMonoBehaviourObject<LocalAchievementManager>();
		_localAchievementManager.transform.parent = transform;
		_localAchievementManager.Initialize();
		
		_initialized = true;
	}
	
	public void StartAuthentication()
	{
		Debug.Log("PlayStoreManager StartAuthentication");
		
		// Signs in on its own unless the last attempt failed or was cancelled; if Play Games
		// already reports a signed-in user, it signs in anyway.
		if (!Singleton<VarManager>.Instance.GetVar<bool>("AUTHENTICATION_CANCELLED") || PlayGameServices.isSignedIn())
		{
			SignIn();
		}
		
		// A sign-out runs the failure path, which buffers later commands and sets the cancelled
		// flag.
		GPGManager.userSignedOutEvent += _HandleUserSignedOut;
	}
	
	public void RegisterLeaderboardAlias(string leaderboardID, string gpgLeaderboardID)
	{
		_leaderboardAliases.Add(leaderboardID, gpgLeaderboardID);
	}
	
	public void RegisterLeaderboard(string leaderboardId)
	{
		// The var name uses the Play id: alias 'high' mapped to 'P1' gives
		// 'P1_LAST_SYNCHED_SCORE', which starts at 0 and is saved by SaveDataManager.
		leaderboardId = _leaderboardAliases[leaderboardId];
		
		Singleton<VarManager>.Instance.RegisterVar(new VarData<int>(leaderboardId + "_LAST_SYNCHED_SCORE", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar(leaderboardId + "_LAST_SYNCHED_SCORE");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent(leaderboardId + "_LAST_SYNCHED_SCORE");
	}
	
	public void SignIn()
	{
		Debug.Log("PlayStoreManager SignIn " + authenticationFailed);
		if (authenticationFailed)
		{
			// After a failure, the queue is skipped to its end and restarted before the new
			// attempt. The authenticate command goes straight into the queue because it is the one
			// command that must run while unauthenticated.
			_commandQueue.SkipToEnd();
			_commandQueue.Start();
		}
		_commandQueue.AddCommand(new AuthenticatePlayStoreUserCommand(_HandleAuthenticated, _HandleAuthenticationFailed), true);
	}
	
	public void ReportScore(string leaderboardId, long score)
	{
		Debug.Log("PlayStoreManager ReportScore: " + leaderboardId + " " + score);
		leaderboardId = _leaderboardAliases[leaderboardId];
		_AddAuthenticatedCommand(new GPGReportScoreCommand(score, leaderboardId, _HandleLeaderboardScoreReported, null));
	}
	
	public int GetLastSynchedScore(string leaderboardId)
	{
		leaderboardId = _leaderboardAliases[leaderboardId];
		return Singleton<VarManager>.Instance.GetVar<int>(leaderboardId + "_LAST_SYNCHED_SCORE");
	}
	
	public void LoadScores(string leaderboardId, Action<ScoreData[]> callback, UserScope userScope = UserScope.FriendsOnly, TimeScope timeScope = TimeScope.AllTime)
	{
		leaderboardId = _leaderboardAliases[leaderboardId];
		var leaderboard = _GetLeaderboard(leaderboardId, userScope, timeScope);
		_AddAuthenticatedCommand(new GPGLeaderboardLoadScoresCommand(leaderboard, callback, _HandleLeaderboardScoresLoaded, _HandleLeaderboardScoresLoadFailed));
	}
	
	public void ShowLeaderboard(string leaderboardId)
	{
		leaderboardId = _leaderboardAliases[leaderboardId];
		PlayGameServices.showLeaderboard(leaderboardId);
	}

	public void RegisterAchievementAlias(string achievementId, string gpgAchievementId)
	{
		_achievementAliases.Add(achievementId, gpgAchievementId);
	}
	
	/// <summary>
	/// A value of 100 or more also unlocks the achievement remotely, and only then is its alias
	/// looked up; smaller values reach only the local manager.
	/// </summary>
	public void ReportProgress(string achievementId, double percentCompleted)
	{
		if (percentCompleted >= 100.0)
		{
			_AddAuthenticatedCommand(new GPGUnlockAchievementCommand(_achievementAliases[achievementId], null, null));
		}
		
		_localAchievementManager.ReportProgress(achievementId, percentCompleted);
	}
	
	public void LoadAchievements(Action<IAchievement[]> callback)
	{
		_AddAuthenticatedCommand(new GPGLoadAchievementsCommand(callback, null, null));
	}
	
	public void AddAchievement(Achievement achievement)
	{
		_localAchievementManager.AddAchievement(achievement);
	}
	
	public void ResetAchievements()
	{
		_AddAuthenticatedCommand(new ResetAchievementsCommand(null, null));
		_localAchievementManager.ResetAchievements();
	}
	
	/// <summary>
	/// Buffers while authentication has failed and queues at once otherwise; buffered commands run
	/// only after a later successful sign-in.
	/// </summary>
	private void _AddAuthenticatedCommand(ICommand command)
	{
		if (authenticationFailed)
		{
			_authenticatedCommands.Add(command);
		}
		else
		{
			_commandQueue.AddCommand(command, true);
		}
	}
	
	private ILeaderboard _GetLeaderboard(string leaderboardId, UserScope userScope, TimeScope timeScope)
	{
		// The cache key joins the id and both scope names ('P1' + 'FriendsOnly' + 'AllTime'), so
		// each combination keeps one leaderboard object across LoadScores calls.
		var key = leaderboardId + userScope.ToString() + timeScope.ToString();
		if (!_leaderboards.ContainsKey(key))
		{
			_leaderboards[key] = _InitializeLeaderboard(leaderboardId, userScope, timeScope);
		}
		return _leaderboards[key];
	}
	
	private ILeaderboard _InitializeLeaderboard(string leaderboardId, UserScope userScope, TimeScope timeScope)
	{
		ILeaderboard leaderboard = new GPGLeaderboard();
		leaderboard.id = leaderboardId;
		leaderboard.userScope = userScope;
		leaderboard.timeScope = timeScope;
		return leaderboard;
	}
	
	private void _HandleError(object result)
	{
		Debug.LogWarning("There was an error in one of the PlayStore commands" + (result != null ? ": " + result.ToString() : "."));
		Debug.LogWarning("The user is signed in: " + PlayGameServices.isSignedIn());
	}
	
	private void _HandleAuthenticated(object result)
	{
		Debug.Log("PlayStore Authenticated");
		// Moves buffered commands into the queue in their original order before the flag flips, so
		// calls made afterwards queue behind them.
		while (_authenticatedCommands.Count > 0)
		{
			var command = _authenticatedCommands[0];
			_commandQueue.AddCommand(command, true);
			_authenticatedCommands.RemoveAt(0);
		}
		
		// The queue is restarted only when coming out of a failed state.
		if (authenticationFailed)
		{
			_commandQueue.Start();
		}
		authenticationFailed = false;
		// Clearing the flag lets the next StartAuthentication sign in on its own.
		Singleton<VarManager>.Instance.SetVar("AUTHENTICATION_CANCELLED", false);		
		
		if (result != null)
		{
			_currentUser = (ILocalUser)result;
			
			Singleton<EventManager>.Instance.DispatchEvent(new BaseEvent(USER_AUTHENTICATED, _currentUser));
		}
		
		if (AuthenticationResult != null)
		{
			AuthenticationResult(true);
		}
	}
	
	private void _HandleAuthenticationFailed(object result)
	{
		Debug.Log("PlayStore Authentication Failed: " + result);
		
		if (result != null)
		{
			var resultString = result.ToString();
			
			// A required service update marks the service unavailable; a null result, as from
			// sign-out, leaves that flag unchanged.
			if (resultString.Contains("SERVICE_VERSION_UPDATE_REQUIRED"))
			{
				serviceUnavailable = true;
			}
		}
		
		authenticationFailed = true;
		// Stored so that the next StartAuthentication does not sign in again on its own.
		Singleton<VarManager>.Instance.SetVar("AUTHENTICATION_CANCELLED", true);

        if (AuthenticationResult != null)
        {
			AuthenticationResult(false);
		}
	}
	
	private void _HandleLeaderboardScoresLoaded(object result)
	{
	}
	
	private void _HandleLeaderboardScoresLoadFailed(object result)
	{
		var leaderboard = (ILeaderboard)result;
		Debug.LogWarning("Scores load failed for leaderboard with id [" + leaderboard.id + "]: " + result);
	}
	
	/// <summary>
	/// Stores the reported score under the same var name that GetLastSynchedScore reads.
	/// </summary>
	private void _HandleLeaderboardScoreReported(object result)
	{
		var leaderboardScore = (LeaderboardScore)result;
		Singleton<VarManager>.Instance.SetVar(leaderboardScore.leaderboardId + "_LAST_SYNCHED_SCORE", (int)leaderboardScore.score);
	}
	
	private void _HandleUserSignedOut()
	{
		_HandleAuthenticationFailed(null);
	}
}
