/*
 * Half a second after starting, moves the wizard out; when the tween completes, brick spawning
 * resumes and the step is done.
 */
using UnityEngine;

public class TutorialWizardMoveOutStep : TutorialWizardMoveStep
{
	public override void StartStep() {
		base.StartStep();
		Invoke("_DoMoveOut", 0.5F);
	}
	private void _DoMoveOut() {
		_MoveWizardOut("_HandleWizardMoveOutComplete");
	}
	private void _HandleWizardMoveOutComplete() {
		Singleton<BrickManager>.Instance.ResumeSpawn();
		_TutorialStepDone();
	}
}
