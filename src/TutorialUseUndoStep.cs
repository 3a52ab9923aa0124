/*
 * Listens for undo, and half a second after starting shows the boost buttons and the mana meter
 * and dispatches the event that reveals the undo button. The first undo removes the listener and
 * advances 0.75 s later. The empty Continue keeps taps from skipping the step.
 */
using UnityEngine;

public class TutorialUseUndoStep : TutorialPanelStep
{
	public override void StartStep() {
		base.StartStep();

		Singleton<EventManager>.Instance.AddEventListener(GameEvent.UNDO_USED, _HandleUndoUsed);
		Invoke("_ShowUndo", 0.5F);
	}
	private void _ShowUndo() {
		StateChangeMovement.MoveExternal(GameObject.Find("BoostButtons"), "Show", false);
		StateChangeMovement.MoveExternal(GameObject.Find("ManaMeterContainer"), "Show", false);
		
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.TUTORIAL_SHOW_UNDO_BUTTON, null, 0));
	}
	public override void CleanUp() {
		base.CleanUp();

		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.UNDO_USED, _HandleUndoUsed);
		}
	}
	private void _HandleUndoUsed(BaseEvent evt) {
		Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.UNDO_USED, _HandleUndoUsed);

		// The delay gives the undo time to play out before the next step begins.
		Invoke("_DoContinue", 0.75F);
	}
	private void _DoContinue() {
		base.Continue();
	}
	public override void Continue() {

	}
}
