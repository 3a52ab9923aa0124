using UnityEngine;

/// <summary>
/// Holds the round's pause: a paused game stops time, so the falling brick and the physics stand
/// still until it is resumed (RESUME is announced then; the pause itself is announced by its
/// caller).
/// </summary>
public class GameManager : Singleton<GameManager>
{
	private bool _paused;
	private float _timeScale = 1f;

	public bool paused {
		get { return _paused; }
		set {
			if (_paused == value) return;
			_paused = value;
			if (_paused) {
				_timeScale = Time.timeScale;
				Time.timeScale = 0f;
			} else {
				Time.timeScale = _timeScale;
				Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.RESUME));
			}
		}
	}
}
