using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tutorial: the types of its steps, made in order on the tutorials' container when it starts.
/// Whether it is completed is kept in the bool var named after its id.
/// </summary>
public class Tutorial
{
	public string id;
	private bool _friendScoresEnabled;
	private bool _enabled;
	private GameObject _tutorialWizard;
	private List<Type> _stepTypes = new List<Type>();

	public Tutorial(string id, bool friendScoresEnabled = false)
	{
		this.id = id;
		_friendScoresEnabled = friendScoresEnabled;
	}

	public bool active { get { return true; } }
	public bool completed { get { return Singleton<VarManager>.Instance.HasVar(id) && Singleton<VarManager>.Instance.GetVar<bool>(id); } }
	public bool friendScoresEnabled { get { return _friendScoresEnabled; } }
	public GameObject tutorialWizard { get { return _tutorialWizard; } }
	public bool enabled { get { return _enabled; } }

	public void AddStep(Type stepType)
	{
		_stepTypes.Add(stepType);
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
		foreach (Type stepType in _stepTypes) {
			steps.Add(container.AddComponent(stepType));
		}
		return steps;
	}
}
