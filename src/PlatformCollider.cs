/*
 * Moves a platform up by FLOATING_SPEED units per second in local space, but only while the game
 * state is GAME. A negative speed moves it down. On RESET_GAME it returns to the local Y that was
 * recorded at Start, and X and Z are left unchanged.
 */
using UnityEngine;

public class PlatformCollider : BrickCollider {
	
	private float _origYPos;
	
	// Use this for initialization
	void Start () {
		// Captured once, so any movement before Start becomes part of the reset position.
		_origYPos = gameObject.transform.localPosition.y;
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.RESET_GAME, _HandleGameReset);
	}

	void OnDestroy() {
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.RESET_GAME, _HandleGameReset);
		}
	}
	
	void _HandleGameReset(BaseEvent evt) {
		Vector3 position = gameObject.transform.localPosition;
		position.y = _origYPos;
		gameObject.transform.localPosition = position;
	}
	
	// Update is called once per frame
	void Update () {
		if(Singleton<StateManager>.Instance.state == "GAME") {
			// A zero speed skips the position write. For example, a speed of 0.5 at 60 fps moves
			// about 0.0083 per frame.
			if(Singleton<VarManager>.Instance.GetVar<float>("FLOATING_SPEED") != 0) {
				Vector3 pos = this.transform.localPosition;
				pos.y += Singleton<VarManager>.Instance.GetVar<float>("FLOATING_SPEED") * Time.deltaTime;
				this.transform.localPosition = pos;
			}
		}
	}
}
