using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial: the world it runs in (any world when null) and its condition, and its steps, added in
/// order to the tutorials' container when it starts. Whether it is completed is the saved bool var
/// named after its id.
/// </summary>
public class Tutorial
{
	public string id;
	private string _worldId;
	private Func<bool> _condition;
	private bool _friendScoresEnabled;
	private bool _enabled;
	private GameObject _tutorialWizard;
	private List<Func<GameObject, TutorialStep>> _stepFactories = new List<Func<GameObject, TutorialStep>>();

	public Tutorial(string id, string worldId, Func<bool> condition = null, bool friendScoresEnabled = false)
	{
		this.id = id;
		_worldId = worldId;
		_condition = condition;
		_friendScoresEnabled = friendScoresEnabled;

		Singleton<VarManager>.Instance.RegisterVar<bool>(new VarData<bool>(id, false));
		Singleton<SaveDataManager>.Instance.RegisterVar(id);
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent(id);
	}

	public bool active {
		get {
			return (_worldId == null || Singleton<WorldManager>.Instance.currentWorld.id == _worldId) && (_condition == null || _condition());
		}
	}
	public bool completed { get { return Singleton<VarManager>.Instance.GetVar<bool>(id); } }
	public bool friendScoresEnabled { get { return _friendScoresEnabled; } }
	public GameObject tutorialWizard { get { return _tutorialWizard; } }
	public bool enabled { get { return _enabled; } }

	/// <summary>
	/// Adds a step of type T; setup hands it its settings (its text, a power-up name...).
	/// </summary>
	public Tutorial AddStep<T>(Action<T> setup = null) where T : TutorialStep
	{
		_stepFactories.Add(container => {
			T step = container.AddComponent<T>();
			if (setup != null) {
				setup(step);
			}
			return step;
		});
		return this;
	}

	public void Enable()
	{
		_enabled = true;
	}

	public void Disable()
	{
		_enabled = false;
	}

	public void Complete()
	{
		Singleton<VarManager>.Instance.SetVar<bool>(id, true);
		_enabled = false;
	}

	public ArrayList GetSteps(GameObject container, GameObject tutorialWizard)
	{
		_tutorialWizard = tutorialWizard;
		ArrayList steps = new ArrayList();
		foreach (Func<GameObject, TutorialStep> stepFactory in _stepFactories) {
			TutorialStep step = stepFactory(container);
			if (step is TutorialWizardStep) {
				(step as TutorialWizardStep).wizardObject = tutorialWizard;
			}
			steps.Add(step);
		}
		return steps;
	}
}
