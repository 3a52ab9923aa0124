/*
 * Makes bricks fall faster after each cast by setting the "DropSpeedSpeedUp" variable and giving
 * the current brick a trail. The variable goes back to 0 whenever the event pauses or stops. The
 * stop path checks that VarManager still exists, since it can run during teardown.
 */
using UnityEngine;

public class SpeedUp : InGameBrickEvent
{
	private tk2dSpriteAnimator _animatedSprite;
	private int _dropSpeedIncrease = 3;

	protected override void _StartEvent()
	{
		base._StartEvent();
	}
	
	protected override void _StopEvent(bool natural)
	{
		_ResetValues();
	}

	private void _ResetValues()
	{
		if (Singleton<VarManager>.exists)
		{
			Singleton<VarManager>.Instance.SetVar<float>("DropSpeedSpeedUp", 0);
		}
	}

	// spawn count up by 1 from base count
	protected override void _SetMaxBricks()
	{
		_maxCastCount = level + 1;
	}
	
	protected override void _PauseEvent()
	{
		base._PauseEvent();
		_ResetValues();
	}
	
	protected override void _HandleBrickShakeDone()
	{
		// The event side of the cast is reported done before the trail is added; the boost of 3
		// stays set until the next pause or stop.
		Singleton<VarManager>.Instance.SetVar<float>("DropSpeedSpeedUp", _dropSpeedIncrease);
		_EventCastDone();
		Singleton<BrickManager>.Instance.currentBrick.gameObject.AddComponent<BrickTrailBehaviour>();
	}
}
