/*
 * Moves the wizard in when the step starts and reports the step done once the tween completes.
 */
using UnityEngine;

public class TutorialWizardMoveInStep : TutorialWizardMoveStep
{

	public override void StartStep() {
		base.StartStep();
		
		_MoveWizardIn("_HandleWizardMoveInComplete");
	}
	private void _HandleWizardMoveInComplete() {
		_TutorialStepDone();
	}
}
