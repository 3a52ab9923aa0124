/*
 * Base class for steps that slide the wizard's parent container sideways with iTween. StartStep
 * must run before _MoveWizardIn or _MoveWizardOut, because it caches that container. Each move
 * passes a handler name that iTween invokes by name on this step's GameObject when the tween ends.
 * Each move also fires a show or hide master effect event, timed to the tween's delay.
 */
using System.Collections;
using UnityEngine;

public class TutorialWizardMoveStep : TutorialWizardStep
{
	private GameObject _wizardObjectContainer;
	public bool updateYPosition = true;

	public override void StartStep() {
		base.StartStep();

		// The container is the wizard's parent, so the tweens and scale flips below move and
		// mirror the whole wizard.
		_wizardObjectContainer = wizardObject.transform.parent.gameObject;
	}
	protected void _MoveWizardIn(string onCompleteHandler) {
		// A scale x of 1 restores the normal facing after a move-out has mirrored the container.
		_wizardObjectContainer.transform.localScale = new Vector3(1.0F, 1.0F, 1.0F);

		Hashtable tweenParams = new Hashtable();
		tweenParams.Add("x", -5.5F);
		tweenParams.Add("time", 0.5F);
		// The tween waits 1 s, matching the 1.0 s Invoke below, so TUTORIAL_SHOW_MASTER fires as
		// the movement begins.
		tweenParams.Add("delay", 1);
		tweenParams.Add("easetype", "easeOutBack");
		// iTween calls this handler by its string name, so the handler method must exist on a
		// component of oncompletetarget.
		tweenParams.Add("oncomplete", onCompleteHandler);
		tweenParams.Add("oncompletetarget", gameObject);
		iTween.MoveTo(_wizardObjectContainer, tweenParams);

		Invoke("_OnMoveWizardMoveInStart", 1.0F);
	}
	private void _OnMoveWizardMoveInStart() {
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.TUTORIAL_SHOW_MASTER));
	}
	protected void _MoveWizardOut(string onCompleteHandler) {
		wizardObject.GetComponent<TutorialWizardAnimator>().Idle();
		
		// A scale x of -1 mirrors the container horizontally, so the wizard faces the other way
		// while it leaves.
		_wizardObjectContainer.transform.localScale = new Vector3(-1.0F, 1.0F, 1.0F);

		Hashtable tweenParams = new Hashtable();
		// The target x of -13 matches the starting x that TutorialsManager gives the container, so
		// the wizard leaves to where it came from.
		tweenParams.Add("x", -13);
		tweenParams.Add("time", 0.5F);
		tweenParams.Add("delay", 0.5F);
		tweenParams.Add("oncomplete", onCompleteHandler);
		tweenParams.Add("oncompletetarget", gameObject);
		tweenParams.Add("easetype", "easeInBack");
		iTween.MoveTo(_wizardObjectContainer, tweenParams);
		
		Invoke("_OnMoveWizardMoveOutStart", 0.5F);
	}
	private void _OnMoveWizardMoveOutStart() {
		Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.TUTORIAL_HIDE_MASTER));
	}
}
