using System;
using UnityEngine;

/// <summary>
/// One step of a tutorial: started, updated every frame, continued on a tap, and done when the
/// step says so.
/// </summary>
public class TutorialStep : MonoBehaviour
{
	public event Action<TutorialStep> OnTutorialStepDone;

	public virtual void StartStep()
	{
	}

	public virtual void CleanUp()
	{
	}

	public virtual void Continue()
	{
	}

	public void UpdateStep()
	{
	}

	protected void _TutorialStepDone()
	{
		if (OnTutorialStepDone != null) {
			OnTutorialStepDone(this);
		}
	}
}
