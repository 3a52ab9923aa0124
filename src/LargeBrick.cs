/*
 * Turns the brick current after the shake into a heavy, double-size brick. The brick floats while
 * it grows and is released when the growth tween calls back, which also reports the event side of
 * the cast as done. A large-brick camera shake runs with it, and pausing or stopping stops that
 * shake; stopping also halts the scale tween.
 */
using UnityEngine;
using System.Collections;

public class LargeBrick : InGameBrickEvent
{
	private Brick _largeBrick;
	private GameObject _explosionObject;

	protected override void _StartEvent()
	{
		base._StartEvent();
	}
	
	protected override void _StopEvent(bool natural)
	{
		_StopCameraShake();
		if (_largeBrick != null)
		{
			iTween.Stop(_largeBrick.gameObject, "ScaleTo");
			_largeBrick = null;
		}
	}
	
	private void _StopCameraShake()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new ShakeEvent(ShakeEvent.STOP_CURRENT_SHAKE));
	}
	
	protected override void _PauseEvent()
	{
		base._PauseEvent();
		_StopCameraShake();
	}
	
	protected override void _HandleBrickShakeDone()
	{
		// A brick that is already the enlarged one is not enlarged again.
		if (Singleton<BrickManager>.Instance.currentBrick != null && Singleton<BrickManager>.Instance.currentBrick != _largeBrick)
		{
			enlargeBrick();
			Singleton<EventManager>.Instance.DispatchEvent(new ShakeEvent(ShakeEvent.START_LARGE_BRICK_SHAKE));
		}
	}
	
	public void enlargeBrick()
	{
		_largeBrick = Singleton<BrickManager>.Instance.currentBrick;
		// Mass 8 and a 2x2 local scale reached in 0.8 s after a 0.3 s delay; iTween sends
		// "_HandleEnlargeComplete" to this component's object when done.
		_largeBrick.gameObject.rigidbody.mass = 8f;
		_largeBrick.floating = true;
		_largeBrick.large = true;
		Vector3 scaleTo = new Vector3(2f, 2f, 1f);
		Hashtable vars = new Hashtable();
		vars.Add("scale", scaleTo);
		vars.Add("time", 0.8f);
		vars.Add("delay", 0.3f);
		vars.Add("islocal", true);
		vars.Add("oncomplete", "_HandleEnlargeComplete");
		vars.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(_largeBrick.gameObject, vars);
	}
	
	private void _HandleEnlargeComplete()
	{
		_largeBrick.floating = false;
		_EventCastDone();
	}
}
