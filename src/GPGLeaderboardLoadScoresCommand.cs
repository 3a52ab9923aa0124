/*
 * Loads one leaderboard's scores through the Play Game Services plugin and hands them on as
 * ScoreData. Execute marks the command async and subscribes to GPGManager's static load events
 * before asking for the scores, limited to friends when the user scope is FriendsOnly. Because
 * those events serve every request, each handler first checks the leaderboard id. A matching
 * result unsubscribes both handlers and then finishes the command.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Loads the scores of a Play Game Services leaderboard and hands them to the callback as ScoreData.
/// </summary>
public class GPGLeaderboardLoadScoresCommand : AbstractCommand
{
	private GPGLeaderboard _leaderboard;
	private Action<ScoreData[]> _callback;

	public GPGLeaderboardLoadScoresCommand(ILeaderboard leaderboard, Action<ScoreData[]> callback, Action<object> onSuccess, Action<object> onFail) : base(onSuccess, onFail)
	{
		// The cast throws for any ILeaderboard that is not a GPGLeaderboard, so callers must pass
		// one built by this plugin's code.
		_leaderboard = (GPGLeaderboard)leaderboard;
		_callback = callback;
	}

	public override void Execute()
	{
		_isAsync = true;
		GPGManager.loadScoresSucceededEvent += _HandleSucceeded;
		GPGManager.loadScoresFailedEvent += _HandleFailed;
		PlayGameServices.loadScores(_leaderboard.id, _leaderboard.userScope == UserScope.FriendsOnly);
	}

	private void _Unsubscribe()
	{
		GPGManager.loadScoresSucceededEvent -= _HandleSucceeded;
		GPGManager.loadScoresFailedEvent -= _HandleFailed;
	}

	private void _HandleSucceeded(string leaderboardId, List<GPGScore> scores)
	{
		// A result for another leaderboard is skipped and both handlers stay subscribed, so this
		// command keeps waiting for its own id.
		if(leaderboardId != _leaderboard.id)
		{
			return;
		}

		_Unsubscribe();
		ScoreData[] scoreData = new ScoreData[scores.Count];
		for(int i = 0; i < scores.Count; i++)
		{
			scoreData[i] = new ScoreData();
			// Score holds the value cast to int, while formattedScore is built from the full
			// value.
			scoreData[i].score = (int)scores[i].value;
			scoreData[i].formattedScore = scores[i].value.ToString();
			scoreData[i].userName = scores[i].displayName;
			scoreData[i].userId = scores[i].playerId;
		}

		if(_callback != null)
		{
			_callback(scoreData);
		}
		// The callback has already run when success is reported, so onSuccess sees the scores
		// delivered.
		_CommandDone(SUCCESS, _leaderboard);
	}

	private void _HandleFailed(string leaderboardId, string error)
	{
		if(leaderboardId == _leaderboard.id)
		{
			_Unsubscribe();
			_CommandDone(FAILED, _leaderboard);
		}
	}
}
