/*
 * Submits one score to a Play Game Services leaderboard. Execute subscribes to GPGManager's static
 * submit events and then calls the plugin. Only results whose leaderboard id matches are handled:
 * each one unsubscribes both handlers and finishes the command.
 */
using System;

/// <summary>
/// Reports a score to a Play Game Services leaderboard; succeeds with the LeaderboardScore taken.
/// </summary>
public class GPGReportScoreCommand : AbstractCommand
{
	private long _score;
	private string _leaderboardId;

	public GPGReportScoreCommand(long score, string leaderboardId, Action<object> onSuccess, Action<object> onFail) : base(onSuccess, onFail)
	{
		_score = score;
		_leaderboardId = leaderboardId;
	}

	public override void Execute()
	{
		_isAsync = true;
		GPGManager.submitScoreSucceededEvent += _HandleSucceeded;
		GPGManager.submitScoreFailedEvent += _HandleFailed;
		PlayGameServices.submitScore(_leaderboardId, _score);
	}

	private void _Unsubscribe()
	{
		GPGManager.submitScoreSucceededEvent -= _HandleSucceeded;
		GPGManager.submitScoreFailedEvent -= _HandleFailed;
	}

	private void _HandleSucceeded(string leaderboardId, long score)
	{
		if(leaderboardId == _leaderboardId)
		{
			_Unsubscribe();
			// The LeaderboardScore carries the score this command sent. The score in the event is
			// not used.
			_CommandDone(SUCCESS, new LeaderboardScore(_leaderboardId, _score));
		}
	}

	private void _HandleFailed(string leaderboardId, string error)
	{
		if(leaderboardId == _leaderboardId)
		{
			_Unsubscribe();
			// On failure the plugin's error string is the result, not the leaderboard.
			_CommandDone(FAILED, error);
		}
	}
}
