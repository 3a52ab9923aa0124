/*
 * Moves the wizard off screen with Y tracking turned off, then turns it back on, resumes brick
 * spawning and waits for the next brick to be dropped or discarded. Either event removes both
 * listeners and moves the wizard back in. Once it has arrived, spawning pauses, any current brick
 * is removed and the step reports done.
 */
using UnityEngine;

public class TutorialWaitForFallenBrickStep : TutorialWizardMoveStep
{

	public override void StartStep() {
		updateYPosition = false;
		base.StartStep();
		
		_MoveWizardOut("_HandleWaitForFallenBrickStepWizardMoveOutComplete");
	}
	private void _HandleWaitForFallenBrickStepWizardMoveOutComplete() {
		updateYPosition = true;

		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_DROPPED, _HandleBrickDropped);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_DISCARDED, _HandleBrickDropped);
		Singleton<BrickManager>.Instance.ResumeSpawn();
	}
	private void _HandleBrickDropped(BaseEvent evt) {
		// Both listeners go together, so a brick that is dropped and also discarded cannot start a
		// second move-in.
		Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_DROPPED, _HandleBrickDropped);
		Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_DISCARDED, _HandleBrickDropped);
	
		_MoveWizardIn("_HandleWaitForFallenBrickStepWizardMoveInComplete");
	}
	private void _HandleWaitForFallenBrickStepWizardMoveInComplete() {
		Singleton<BrickManager>.Instance.PauseSpawn();
		
		Brick brick = Singleton<BrickManager>.Instance.currentBrick;
		// The current brick may be null here, in which case nothing is removed.
		if(brick != null) {
			Singleton<BrickManager>.Instance.RemoveBrick(brick);
		}
		
		_TutorialStepDone();
	}
	public override void CleanUp() {
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_DROPPED, _HandleBrickDropped);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_DISCARDED, _HandleBrickDropped);
		}
	}
}
