/*
 * Displays one friend's score as a marker: Start finds the score and name labels, then places and
 * fills the marker from scoreData and tints it with the level-0 friend-score color. Setting
 * scoreData later moves the marker and rewrites both labels, and each COLOR_CHANGE event retints
 * the labels with the index carried in the event. Start reads scoreData, so it must be assigned
 * before Start runs.
 */
using UnityEngine;

public class FriendScoreMarker : MonoBehaviour
{
	private const int _CUTOFF_LENGTH = 25;

	private UILabel _scoreLabel;	
	private UILabel _nameLabel;
	
	private ScoreData _scoreData;
	public ScoreData scoreData
	{
		get
		{
			return _scoreData;
		}
		
		set
		{
			_scoreData = value;
			_UpdatePositionAndContent();
		}
	}


	private void Start()
	{
		_scoreLabel = WBTools.FindInChildrenByName<UILabel>(gameObject, "ScoreLabel");
		_nameLabel = WBTools.FindInChildrenByName<UILabel>(gameObject, "NameLabel");
		_UpdatePositionAndContent();
		_UpdateColor();
		// The listener is removed in OnDestroy, but only while the EventManager singleton still
		// exists.
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.COLOR_CHANGE, _HandleBackgroundColorChange);

	}
	
	void OnDestroy()
	{
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.COLOR_CHANGE, _HandleBackgroundColorChange);
		}
	}
	
	void _UpdatePositionAndContent()
	{
		_UpdatePosition();
		_UpdateContent();
	}
	
	void _UpdatePosition()
	{
		Vector3 position = gameObject.transform.localPosition;
		// The marker's height is one tenth of the score, so higher scores sit higher on screen.
		position.y = scoreData.score/10;
		gameObject.transform.localPosition = position;
	}
	
	void _UpdateContent()
	{
		// POSITION
		Vector3 position = gameObject.transform.localPosition;
		position.y = scoreData.score / 10;
		gameObject.transform.localPosition = position;
		
		// UPDATE TEXT
		if(_scoreLabel != null)
		{
			_scoreLabel.text = scoreData.score.ToString() + "m";
		}
		
		if(_nameLabel != null)
		{
			string userNameString = scoreData.userName;
			
			// A name longer than 25 characters is cut to its first 25 and given "...", so a
			// 30-character name shows as 28 characters.
			if(userNameString.Length > _CUTOFF_LENGTH)
			{
				userNameString = userNameString.Substring(0, _CUTOFF_LENGTH) + "...";
			}			
			_nameLabel.text = userNameString;
		}
	}
	
	/// <summary>
	/// Start uses the default index 0; later indexes come from COLOR_CHANGE events.
	/// </summary>
	void _UpdateColor(int colorIndex = 0)
	{
		Color color = Singleton<ColorManager>.Instance.GetColorForLevel(colorIndex, "FRIEND_SCORES");
		
		if(_scoreLabel != null)
		{
			_scoreLabel.color = color;
		}
		
		if(_nameLabel != null)
		{
			_nameLabel.color = color;
		}
	}
	
	void _HandleBackgroundColorChange(BaseEvent evt)
	{
		// The event data must be a boxed int, or this cast throws.
		int index = (int)evt.data;
		_UpdateColor(index);
	}
	
}
