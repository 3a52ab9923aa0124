using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An effect on a group of objects: remembers where they were when it started, is updated every
/// frame while it runs, and reports when it has completed.
/// </summary>
public class GraphicalEffect : Effect
{
	protected List<GameObject> _targetObjects;
	protected Dictionary<GameObject, Vector3> _initialPositions;
	private bool _completed;

	public bool completed { get { return _completed; } }

	public void SetTargets(List<GameObject> targets)
	{
		_targetObjects = new List<GameObject>(targets);
		_initialPositions = new Dictionary<GameObject, Vector3>();
		foreach (GameObject target in _targetObjects) {
			_initialPositions[target] = target.transform.localPosition;
		}
		_completed = false;
	}

	public virtual void StartEffect(BaseEvent evt)
	{
	}

	public virtual void StopEffect()
	{
	}

	public virtual void UpdateEffect()
	{
	}

	protected void OnEffectCompleted()
	{
		_completed = true;
	}
}
