/*
 * Tutorial step base that carries the wizard GameObject for wizard-driven subclasses.
 */
using UnityEngine;

public class TutorialWizardStep : TutorialStep
{
	public GameObject wizardObject;
}
