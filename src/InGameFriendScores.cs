/*
 * Shows friend high-score markers along the right edge of the screen during WORLD_6 games. Friend
 * scores are fetched from the leaderboard when the player is authenticated or the MAIN state is
 * entered, and are kept in _scores. On game start they are filtered through FriendScoresFilter and
 * turned into marker children of this object. Entering BASK or MAIN destroys the markers and
 * deactivates the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameFriendScores : MonoBehaviour
{
	/// <summary>
	/// Stays null when showFriendScores is off; the null checks below rely on that.
	/// </summary>
	private List<FriendScoreMarker> _friendScoreMarkers;
	private ScoreData[] _scores;
	private Camera _camera;
	/// <summary>
	/// -1 marks that no position update has run yet.
	/// </summary>
	private float _prevOrthographicSize = -1f;

	// Use this for initialization
	void Start () 
	{
		if(Singleton<SettingsManager>.Instance.showFriendScores) {
			_friendScoreMarkers = new List<FriendScoreMarker>();
			Singleton<EventManager>.Instance.AddEventListener("GAMECENTER_USER_AUTHENTICATED", _HandleLoadScores);
			Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, _HandleStateChange);
			Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleStartGame); 
		}

		_camera = Camera.main;
		_UpdatePositions();
	}

	void OnDestroy ()
	{
		// Listener removal is skipped once the EventManager singleton no longer exists.
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("GAMECENTER_USER_AUTHENTICATED", _HandleLoadScores);
			Singleton<EventManager>.Instance.RemoveEventListener(StateEvent.CHANGE, _HandleStateChange);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleStartGame); 
		}

		if(_friendScoreMarkers != null) {
			RemoveFriendScores();
		}
	}

	void _createFriendScoreMarkers() 
	{
		if(_friendScoreMarkers != null) {
			RemoveFriendScores();
		}

		// Scores from an earlier fetch are reused; if none have arrived yet, no markers are made.
		if(_scores != null && _scores.Length > 0) {
			Debug.Log("We have friend scores!!");
			FriendScoresFilter filter = new FriendScoresFilter();
			List<ScoreData> friendScores = filter.FilterFriendScores(_scores);

			foreach(ScoreData scoreData in friendScores) {
				GameObject newFriendScoreMarker = Singleton<ResourceManager>.Instance.InstantiateByName("FRIEND_SCORE_MARKER", Vector3.zero);
				newFriendScoreMarker.transform.parent = this.gameObject.transform;
				newFriendScoreMarker.transform.localPosition = Vector3.zero;
				FriendScoreMarker friendScoreMarker = newFriendScoreMarker.GetComponent<FriendScoreMarker>();
				friendScoreMarker.scoreData = scoreData;
				_friendScoreMarkers.Add(friendScoreMarker);
			}

		}
	}

	public void RemoveFriendScores ()
	{
		// Iterates over a copy because removing from the list while enumerating it would throw.
		FriendScoreMarker[] markers = new FriendScoreMarker[_friendScoreMarkers.Count];
		_friendScoreMarkers.CopyTo(markers);
		foreach(FriendScoreMarker friendScoreMarker in markers) {
			_friendScoreMarkers.Remove(friendScoreMarker);
			Destroy(friendScoreMarker.gameObject);
		}
	}

	private void _LoadScores ()
	{
		// Uses the same world id plus base id scheme as WorldLeaderboardItem; the result arrives
		// later through _HandleScoresLoaded.
		Singleton<LeaderboardManager>.Instance.LoadScores(
			"WORLD_6" + Singleton<SettingsManager>.Instance.worldHeightLeaderboardBaseId, 
			_HandleScoresLoaded, 
			UnityEngine.SocialPlatforms.UserScope.FriendsOnly,
			UnityEngine.SocialPlatforms.TimeScope.AllTime
		);
	}

	private void _HandleLoadScores (BaseEvent evt)
	{
		Debug.Log("Load In Game Scores");
		_LoadScores();
	}

	private void _HandleScoresLoaded (ScoreData[] scores)
	{
		Debug.Log("In Game Scores Loaded");
		// Only stores the scores; markers are built on the next game start.
		_scores = scores;
	}

	private void _HandleStateChange (BaseEvent evt)
	{
		string newState = (evt as StateEvent).stateName;
		if(newState == "BASK" || newState == "MAIN") {

			if(_friendScoreMarkers != null) {
				RemoveFriendScores();
			}

			// While inactive, this object's Update does not run, so positioning resumes when the
			// start-game handler reactivates it.
			gameObject.SetActive(false);

			if(newState == "MAIN") {
				_LoadScores();
			}
		}
	}

	void Update ()
	{
		_UpdatePositions();
	}

	void _UpdatePositions ()
	{
		// Repositions on the first call and whenever the camera zoom changes. It keeps depth and y
		// but pins x to the camera's right pixel edge.
		if(_prevOrthographicSize == -1f || _camera.orthographicSize != _prevOrthographicSize) {
			Vector3 guiPos = _camera.WorldToScreenPoint(transform.position);
			guiPos.x = _camera.pixelRect.width + _camera.pixelRect.x;
			transform.position = _camera.ScreenToWorldPoint(guiPos);
			_prevOrthographicSize = _camera.orthographicSize;
		}
	}

	private void _HandleStartGame (BaseEvent evt)
	{
		World currentWorld = Singleton<WorldManager>.Instance.currentWorld;
		if(currentWorld.id == "WORLD_6") {
			// Markers appear unless a running tutorial disallows friend scores.
			if(!Singleton<TutorialsManager>.Instance.hasActiveTutorial || Singleton<TutorialsManager>.Instance.currentTutorial.friendScoresEnabled) {
				_createFriendScoreMarkers();
				gameObject.SetActive(true);
			}
		}
	}
}
