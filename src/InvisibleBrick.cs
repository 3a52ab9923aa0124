/*
 * Makes the brick current at cast time fade and blink as it falls. When the shake finishes, the
 * brick is released and its fall distance from that point drives the effect each frame. Its alpha
 * shrinks with the square of the distance, and blinking speeds up while the brick falls. Pausing,
 * a new cast or stopping restores full alpha and drops the reference.
 */
using UnityEngine;

public class InvisibleBrick : InGameBrickEvent
{
	private enum State
	{
		DEFAULT = 0,
		ACTIVE = 1
	}

	/// <summary>
	/// Blinking rates are measured in units of fall distance, not time.
	/// </summary>
	private float blinkRateStart = 1f;
	private float blinkRateIncreaseFactor = 0.85f;
	private float blinkRateMin = 0.15f;
	private float invisibleBlinkRate = 0.15f;

	private Brick _brick;
	private float _blinkRate;
	private float _startY;
	private float _blinkTriggerDistance;
	private State _currentState;
	private bool _blinkVisible = true;
	private float _totalDistance = 10f;

	protected override void _StopEvent(bool natural)
	{
		_currentState = State.DEFAULT;
		_ResetValues();
	}

	private void _ResetValues()
	{
		if (_brick)
		{
			_SetAlpha(1f);
		}
		_brick = null;
		_blinkVisible = true;
	}

	protected override void _PauseEvent()
	{
		base._PauseEvent();
		_ResetValues();
	}
	
	protected override void UpdateEvent()
	{
		if (!_started)
		{
			return;
		}
		if (_currentState == State.DEFAULT)
		{
			return;
		}
		if (_currentState == State.ACTIVE)
		{
			if (_brick)
			{
				// Alpha falls with the square of the fall distance over 10 units, e.g. 5 units
				// gives 1 - 0.25 = 0.75.
				float totalDist = _startY - _brick.transform.position.y;
				float alpha = Mathf.Min(1f, 1f - Mathf.Pow(totalDist / _totalDistance, 2f));
				// Each time the fall passes the trigger distance, visibility flips and the visible
				// span shrinks by 0.85 down to 0.15; hidden spans stay 0.15. From trigger 1: hide,
				// rate 0.85, next trigger 1.15; then show, rate 0.7225, next 1.8725.
				if (totalDist >= _blinkTriggerDistance)
				{
					_blinkVisible = !_blinkVisible;
					_blinkRate = Mathf.Max(blinkRateMin, _blinkRate * blinkRateIncreaseFactor);
					if (_blinkVisible)
					{
						_blinkTriggerDistance += _blinkRate;
					}
					else
					{
						_blinkTriggerDistance += invisibleBlinkRate;
					}
				}
				if (!_blinkVisible)
				{
					TK2dUtil.ChangeAlphaColor(_brick.gameObject, 0f);
				}
				else
				{
					TK2dUtil.ChangeAlphaColor(_brick.gameObject, alpha);
				}
			}
			return;
		}
	}
	
	protected override void _PrepareExecuteSpell()
	{
		_ResetValues();
		_brick = Singleton<BrickManager>.Instance.currentBrick;
		base._PrepareExecuteSpell();
	}
	
	protected override void _HandleBrickShakeDone()
	{
		// Captures the start height and the first trigger one unit below it, then unfreezes the
		// brick so the fall begins; the event side of the cast is reported done right away.
		if (_brick != null)
		{
			_SetAlpha(1f);
			_currentState = State.ACTIVE;
			_brick.floating = false;
			_startY = _brick.transform.position.y;
			_blinkTriggerDistance = blinkRateStart;
			_blinkRate = blinkRateStart;
		}
		_EventCastDone();
	}
	
	private void _SetAlpha(float val)
	{
		TK2dUtil.ChangeAlphaColor(_brick.gameObject, val);
	}
}
