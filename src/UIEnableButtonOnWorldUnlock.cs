/*
 * Keeps the UIImageButton on this GameObject enabled only while the current world is both unlocked
 * and has had its unlock shown; setting disable reverses that. Start connects the world-selection
 * and unlock-shown events to one handler, then runs it once so the button is right before any
 * event fires.
 */
using UnityEngine;

public class UIEnableButtonOnWorldUnlock : MonoBehaviour {

  public bool disable;

  private UIImageButton _button;

  private void Start() {
	_button = gameObject.GetComponent<UIImageButton>();
	if(_button == null) {
		Debug.LogWarning("No UIImageButton present in GameObject " + name);
		// With no button, no listeners are added, so the handler never runs against a null field.
		return;
	}

	Singleton<EventManager>.Instance.AddEventListener("SelectedWorld", new DelegateEventHandler(this._HandleWorldChanged));
	Singleton<EventManager>.Instance.AddEventListener(GameEvent.WORLD_UNLOCK_SHOWN, new DelegateEventHandler(this._HandleWorldChanged));
	
	_HandleWorldChanged(null);
  }
   
  private void OnDestroy() {
	if(Singleton<EventManager>.exists) {
	  Singleton<EventManager>.Instance.RemoveEventListener("SelectedWorld", new DelegateEventHandler(this._HandleWorldChanged));
	  Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.WORLD_UNLOCK_SHOWN, new DelegateEventHandler(this._HandleWorldChanged));
	}
  }

  private void _HandleWorldChanged(BaseEvent evt) {
	  if(!Singleton<WorldManager>.Instance.currentWorld.unlocked || !Singleton<WorldManager>.Instance.currentWorld.unlockShown) {
		_button.isEnabled = disable;
	  } else {
		_button.isEnabled = !disable;
	  }

  }

}
