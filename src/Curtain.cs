using System.Collections;
using UnityEngine;

/// <summary>
/// The curtain between screens: on CLOSE_CURTAIN it slides down over the screen and reports
/// CURTAIN_CLOSED (the screen behind changes then), and after a short hold it slides up again and
/// reports CURTAIN_OPENED.
/// </summary>
public class Curtain : MonoBehaviour {
	public float openY = 1200f;
	public float time = 0.4f;
	public float holdTime = 0.3f;

	void Awake() {
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.CLOSE_CURTAIN, _HandleCloseCurtain);
	}

	void OnDestroy() {
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.CLOSE_CURTAIN, _HandleCloseCurtain);
		}
	}

	private void _HandleCloseCurtain(BaseEvent evt) {
		CancelInvoke();
		_Move(0f, "_HandleClosed");
	}

	private void _HandleClosed() {
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.CURTAIN_CLOSED));
		_Move(openY, "_HandleOpened", holdTime);
	}

	private void _HandleOpened() {
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.CURTAIN_OPENED));
	}

	private void _Move(float y, string onComplete, float delay = 0f) {
		iTween.Stop(gameObject);
		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("y", y);
		tweenArgs.Add("islocal", true);
		tweenArgs.Add("time", time);
		tweenArgs.Add("delay", delay);
		// Real time: a popup opened in a paused round waits for the curtain too.
		tweenArgs.Add("ignoretimescale", true);
		tweenArgs.Add("easetype", iTween.EaseType.easeInOutQuad);
		tweenArgs.Add("oncomplete", onComplete);
		tweenArgs.Add("oncompletetarget", gameObject);
		iTween.MoveTo(gameObject, tweenArgs);
	}
}
