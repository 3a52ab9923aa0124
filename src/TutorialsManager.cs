/*
 * Keeps a registry of tutorials, chooses the first one that is active and not completed, and runs
 * its steps in order. When a world is selected the old tutorial is disabled; when the change
 * completes the new active tutorial is enabled, and both events reset the bricks. StartTutorials
 * creates the wizard under the main camera, fetches the step list and starts step 0. Each step's
 * OnTutorialStepDone moves to the next index until the last step, which completes the tutorial,
 * destroys the created objects and raises TUTORIAL_COMPLETE. While a text bubble is open, taps
 * that do not land on a button call the current step's Continue.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TutorialsManager : Singleton<TutorialsManager>
{
	public delegate void TutorialsManagerHandler(TutorialsManager tutorialsManager);
	/// <summary>
	/// Raised after the final step of a tutorial has finished and cleanup has run.
	/// </summary>
	public event TutorialsManagerHandler OnTutorialComplete;

	private TutorialStep _currentStep;
	/// <summary>
	/// Holds TutorialStep objects from currentTutorial.GetSteps; entries are cast back when used.
	/// </summary>
	private ArrayList _tutorialSteps;
	private int _currentStepIndex;
	private GameObject _tutorialWizard;
	private GameObject _tutorialWizardContainer;
	private GameObject _tutorialsContainer;
	private Tutorial _currentTutorial;
	private List<Tutorial> _tutorials = new List<Tutorial>();

	public Tutorial currentTutorial { get { return _currentTutorial; } }
	public bool hasActiveTutorial { get { return (currentTutorial != null); } }

	public void Init() {
		// The HasEventListener checks let Init run more than once without adding duplicate
		// subscriptions.
		if(!Singleton<EventManager>.Instance.HasEventListener("SelectedWorld", _HandleWorldChangeStart)) {
			Singleton<EventManager>.Instance.AddEventListener("SelectedWorld", _HandleWorldChangeStart);
		}
		if(!Singleton<EventManager>.Instance.HasEventListener(GameEvent.WORLD_CHANGE_COMPLETE, _HandleWorldChangeComplete)) {
			Singleton<EventManager>.Instance.AddEventListener(GameEvent.WORLD_CHANGE_COMPLETE, _HandleWorldChangeComplete);
		}
	}
	private void OnDestroy() {
		_CleanUpCurrentStep();
		_RemoveTextBubbleEventListeners();

		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("SelectedWorld", _HandleWorldChangeStart);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.WORLD_CHANGE_COMPLETE, _HandleWorldChangeComplete);
		}
	}
	private void _RemoveTextBubbleEventListeners() {
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
			Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		}

		// Also drops the tap handler, so closing everything down cannot leave taps advancing a
		// step.
		FingerGestures.OnGestureEvent -= _HandleTap;
	}
	private void _CleanUpCurrentStep() {
		if(_currentStep != null) {
			// Unsubscribing before CleanUp means a step that reports done during its own cleanup
			// cannot advance the manager.
			_currentStep.OnTutorialStepDone -= _HandleTutorialStepDone;
			_currentStep.CleanUp();
			_currentStep = null;
		}
	}
	private void _HandleWorldChangeStart(BaseEvent evt) {
		Singleton<BrickManager>.Instance.Reset();

		Tutorial currentActiveTutorial = _GetCurrentActiveTutorial();
		_DisableOldTutorial(currentActiveTutorial);
	}
	private void _HandleWorldChangeComplete(BaseEvent evt) {
		Singleton<BrickManager>.Instance.Reset();

		Tutorial currentActiveTutorial = _GetCurrentActiveTutorial();
		_EnableNewTutorial(currentActiveTutorial);
	}
	private void _UpdateCurrentTutorial(bool setNewTutorial = true) {
		Tutorial currentActiveTutorial = _GetCurrentActiveTutorial();
		_DisableOldTutorial(currentActiveTutorial);
		if(setNewTutorial) {
			_EnableNewTutorial(currentActiveTutorial);
		}
	}
	private void _DisableOldTutorial(Tutorial newCurrentTutorial) {
		// The current tutorial is kept if it is still the active one. For example, with current A
		// and new active A nothing happens; with new active B or null, A is disabled and cleared.
		if(newCurrentTutorial != _currentTutorial && _currentTutorial != null) {
			_currentTutorial.Disable();
			_currentTutorial = null;
		}
	}
	private void _EnableNewTutorial(Tutorial newCurrentTutorial) {
		// The field is replaced even with null; Enable runs again even when the same tutorial was
		// already current.
		_currentTutorial = newCurrentTutorial;
		
		if(_currentTutorial != null) {
			_currentTutorial.Enable();
		}
	}
	private Tutorial _GetCurrentActiveTutorial() {
		// The debug setting makes every lookup return null, so no tutorial is ever selected.
		if(Singleton<SettingsManager>.Instance.debugDisableTutorials) {
			return null;
		}
		
		// Registration order sets priority: the first registered tutorial that is active and not
		// completed wins.
		for(int p = 0; p < _tutorials.Count; p++) {
			if(!_tutorials[p].completed && _tutorials[p].active) {
				return _tutorials[p];
			}
		}

		return null;
	}
	public void UpdateCurrentTutorial(bool resetBricks = false) {
		if(resetBricks) {
			Singleton<BrickManager>.Instance.Reset();
		}
		
		_UpdateCurrentTutorial();
	}
	public void StartTutorials() {
		// Requires a current tutorial to have been chosen already (for example through
		// UpdateCurrentTutorial); with none set, this throws.
		currentTutorial.Enable();

		GameObject tutorialsContainer = _tutorialsContainer = new GameObject();

		// Spawning stays paused so the steps decide when bricks fall; the move-out and
		// wait-for-brick steps resume it.
		Singleton<BrickManager>.Instance.PauseSpawn();

		_tutorialWizardContainer = new GameObject();
		_tutorialWizardContainer.transform.parent = GameObject.Find("Main Camera").transform;
		_tutorialWizardContainer.name = "TutorialWizardContainer";
		_tutorialWizard = Singleton<ResourceManager>.Instance.InstantiateByName("TUTORIAL_WIZARD", Vector3.zero, _tutorialWizardContainer);
		// At x -13 the wizard sits where the move-out tween ends, so it starts out of view until a
		// move-in step brings it on.
		_tutorialWizardContainer.transform.position = new Vector3(-13.0F, 16.0F, 4.0F);
		
		_currentStepIndex = 0;
		// The steps receive the container and the wizard; the container is destroyed in
		// _CleanupTutorials.
		_tutorialSteps = currentTutorial.GetSteps(tutorialsContainer, _tutorialWizard);
		Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
		Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		Singleton<ResourceManager>.Instance.InstantiateByName("POOF", _tutorialWizard.transform.position, null);
		
		_DoTutorialStep();
	}
	private void Update() {
		if(_currentStep != null) {
			_currentStep.UpdateStep();
		}
	}
	public void RegisterTutorial(Tutorial tutorial) {
		_tutorials.Add(tutorial);
	}
	private void _DoTutorialStep() {
		// The previous step is unsubscribed and cleaned up before the next one is fetched.
		_CleanUpCurrentStep();
		
		_currentStep = (TutorialStep)_tutorialSteps[_currentStepIndex];
		
		if(_currentStep != null) {
			_currentStep.OnTutorialStepDone += _HandleTutorialStepDone;
			_currentStep.StartStep();
		}
	}
	private void _HandleTutorialStepDone(TutorialStep tutorialStep) {
		// With 3 steps, done at index 0 or 1 advances; done at index 2 (Count - 1) ends the
		// tutorial.
		if(_currentStepIndex < _tutorialSteps.Count - 1) {
			_currentStepIndex++;
			_DoTutorialStep();
		} else {
			// Complete runs first so _GetCurrentActiveTutorial no longer returns this tutorial;
			// the update at the end then disables it without enabling the next one.
			_currentTutorial.Complete();
			_RemoveTextBubbleEventListeners();
			_CleanupTutorials();
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.TUTORIAL_COMPLETE));

			if(OnTutorialComplete != null) {
				OnTutorialComplete(this);
			}

			_UpdateCurrentTutorial(false);
		}
	}
	public void StopTutorials() {
		_RemoveTextBubbleEventListeners();
		_CleanupTutorials();
	}
	private void _CleanupTutorials() {
		_CleanUpCurrentStep();
		
		if(_tutorialWizard != null) {
			Destroy(_tutorialWizard);
		}
		if(_tutorialWizardContainer != null) {
			Destroy(_tutorialWizardContainer);
		}
		if(_tutorialsContainer != null) {
			Destroy(_tutorialsContainer);
		}
	}
	private void _Continue() {
		if(_currentStep != null) {
			_currentStep.Continue();
		}
	}
	private void _HandleTextBubbleOpened(BaseEvent evt) {
		FingerGestures.OnGestureEvent += _HandleTap;
	}
	private void _HandleTextBubbleClosed(BaseEvent evt) {
		FingerGestures.OnGestureEvent -= _HandleTap;
	}
	private void _HandleTap(Gesture gesture) {
		// Taps on objects whose name contains "Button" are ignored, so pressing UI buttons does
		// not also advance the text.
		if(gesture.Selection != null && gesture.Selection.name.Contains("Button")) {
			return;
		}
		
		// Only tap gestures advance; other FingerGestures events are ignored.
		if(gesture is TapGesture) {
			_Continue();
		}
	}
	/// <summary>
	/// Reads the wizard from the current tutorial rather than _tutorialWizard, so it needs a
	/// current tutorial to be set.
	/// </summary>
	public GameObject tutorialWizard { get { return _currentTutorial.tutorialWizard; } }
}
