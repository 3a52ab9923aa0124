/*
 * Drives the tutorial wizard's character animations and a swoosh effect. Start adds a
 * CharacterAnimationController and plays idle. Each public action plays a named clip and by
 * default subscribes _HandleAnimationCompleted, so the wizard returns to idle when the clip ends.
 * Every clip also hooks the outfit animator's event callback, so the first animation event shows
 * the Swoosh child, which hides itself when its own clip finishes. Talk also plays whenever a
 * tutorial panel opens.
 */
using System;
using UnityEngine;

public class TutorialWizardAnimator : MonoBehaviour
{
	private CharacterAnimationController _animationController;
	private GameObject _swooshEffectObject;

	private void Start() {
		_animationController = gameObject.AddComponent<CharacterAnimationController>();
		_swooshEffectObject = WBTools.FindChildByName(gameObject, "Swoosh");
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.TUTORIAL_PANEL_OPEN, _HandleTutorialPanelOpen);
		
		_PlayCharacterAnimation("idle");
	}
	private void OnDestroy() {
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.TUTORIAL_PANEL_OPEN, _HandleTutorialPanelOpen);
		}
		if(_animationController != null) {
			_animationController.AnimationCompleted -= _HandleAnimationCompleted;
		}
	}
	private void _HandleTutorialPanelOpen(BaseEvent evt) {
		Talk();
	}
	public void Wave() {
		_PlayCharacterAnimation("waving");
	}
	public void Action() {
		_PlayCharacterAnimation("action");
	}
	public void Pose() {
		_PlayCharacterAnimation("pose");
	}
	public void Talk() {
		_PlayCharacterAnimation("talking");
	}
	public void Cast() {
		_PlayCharacterAnimation("action", false);
		// Cast does not wait for the clip to end; after a fixed 0.6 s it returns to idle by
		// calling the completion handler directly.
		Invoke("_CastDone", 0.6F);
	}
	public void Idle() {
		_PlayCharacterAnimation("idle", false);
	}
	private void _CastDone() {
		_HandleAnimationCompleted();
	}
	private void _PlayCharacterAnimation(string animationName, bool returnToIdle = true) {
		tk2dSpriteAnimator spriteAnimator = _animationController.outfitObject.GetComponent<tk2dSpriteAnimator>();
		// Plain assignment replaces any earlier callback, so only this handler receives the
		// outfit's animation events.
		spriteAnimator.AnimationEventTriggered = HandleAnimationEvent;

		// When returnToIdle is false the handler is removed, so Idle and Cast do not bounce back
		// to idle when their clip ends.
		if(returnToIdle) {
			_animationController.AnimationCompleted += _HandleAnimationCompleted; 
		} else {
			_animationController.AnimationCompleted -= _HandleAnimationCompleted;
		}
		
		_animationController.Play(animationName);
	}
	private void _PlayCharacterSwoosh() {
		_swooshEffectObject.SetActive(true);

		tk2dSpriteAnimator swooshAnimator = _swooshEffectObject.GetComponent<tk2dSpriteAnimator>();
		swooshAnimator.AnimationCompleted = _HandleSwooshAnimationCompleted;
		swooshAnimator.Play();
	}
	private void _HandleAnimationCompleted() {
		// The handler unsubscribes itself before playing idle, so idle's own completion does not
		// call it again.
		_animationController.AnimationCompleted -= _HandleAnimationCompleted;
		_animationController.Play("idle");
	}
	private void HandleAnimationEvent(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip clip, int frameNo) {
		// Clearing the callback limits the swoosh to the first event frame until the next
		// _PlayCharacterAnimation call sets the callback again.
		spriteAnimator.AnimationEventTriggered = null;
		_PlayCharacterSwoosh();
	}
	private void _HandleSwooshAnimationCompleted(tk2dSpriteAnimator spriteAnimator, tk2dSpriteAnimationClip spriteAnimationClip) {
		spriteAnimator.AnimationCompleted = null;
		_swooshEffectObject.SetActive(false);
	}
}
