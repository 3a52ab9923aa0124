// Stand-in for the Play Game Services plugin's GPGManager: the component that raises the plugin's
// events (PlayGameServices raises them a frame after the call that caused them).
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPGManager : MonoBehaviour
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string, long> submitScoreSucceededEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, List<GPGScore>> loadScoresSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;

	internal static void RaiseAuthenticationSucceeded(string playerId) { if(authenticationSucceededEvent != null) authenticationSucceededEvent(playerId); }
	internal static void RaiseAuthenticationFailed(string error) { if(authenticationFailedEvent != null) authenticationFailedEvent(error); }
	internal static void RaiseUserSignedOut() { if(userSignedOutEvent != null) userSignedOutEvent(); }
	internal static void RaiseSubmitScoreSucceeded(string leaderboardId, long score) { if(submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, score); }
	internal static void RaiseSubmitScoreFailed(string leaderboardId, string error) { if(submitScoreFailedEvent != null) submitScoreFailedEvent(leaderboardId, error); }
	internal static void RaiseLoadScoresSucceeded(string leaderboardId, List<GPGScore> scores) { if(loadScoresSucceededEvent != null) loadScoresSucceededEvent(leaderboardId, scores); }
	internal static void RaiseLoadScoresFailed(string leaderboardId, string error) { if(loadScoresFailedEvent != null) loadScoresFailedEvent(leaderboardId, error); }
}
