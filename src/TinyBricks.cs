/*
 * Shrinks each brick current after the shake to half size and half mass while the event runs, and
 * halves the brick move step to match. The move-step change is applied on resume and undone on
 * pause or stop. _scaled keeps at most one halving in effect, e.g. step 1.0 becomes 0.5, then back
 * to 1.0.
 */
using UnityEngine;
using System.Collections;

public class TinyBricks : InGameBrickEvent
{
	public int brickCount = 6;

	private Brick _tinyBrick;
	private float scale = 0.5f;
	private bool _scaled;

	protected override void _StopEvent(bool natural)
	{
		if (_tinyBrick != null)
		{
			iTween.Stop(_tinyBrick.gameObject, "ScaleTo");
			_tinyBrick = null;
		}
		_SetNormalMoveScale();
	}

	protected override void _SetMaxBricks() {
		// Two casts above the level, e.g. level 3 allows 5.
		_maxCastCount = level + 2;
	}

	protected override void _PauseEvent()
	{
		base._PauseEvent();
		_SetNormalMoveScale();
	}

	private void _SetTinyMoveScale()
	{
		if (!_scaled)
		{
			// _scaled flips even when SettingsManager is absent, so later calls don't apply or
			// undo a change twice.
			if (Singleton<SettingsManager>.exists)
			{
				Singleton<SettingsManager>.Instance.brickMoveStep *= scale;
			}
			_scaled = true;
		}
	}

	private void _SetNormalMoveScale()
	{
		if (_scaled)
		{
			if (Singleton<SettingsManager>.exists)
			{
				Singleton<SettingsManager>.Instance.brickMoveStep = Singleton<SettingsManager>.Instance.brickMoveStep / (scale);
			}
			_scaled = false;
		}
	}

	protected override void _ResumeEvent()
	{
		base._ResumeEvent();
		_SetTinyMoveScale();
	}

	protected override void _HandleBrickShakeDone()
	{
		// Bricks are shrunk only while the event is active, which is when the move step is halved.
		if (_scaled)
		{
			Brick brick = Singleton<BrickManager>.Instance.currentBrick;
			if (brick != null)
			{
				ShrinkBrick(brick);
			}
		}
	}

	private void ShrinkBrick(Brick brick)
	{
		_tinyBrick = brick;
		// Mass is halved and the brick floats while it scales to 0.5 over 0.8 s;
		// "_HandleShrinkComplete" then releases it and reports the event side done.
		_tinyBrick.gameObject.rigidbody.mass *= scale;
		_tinyBrick.floating = true;
		_tinyBrick.tiny = true;
		Vector3 scaleTo = new Vector3(scale, scale, 1);
		Hashtable vars = new Hashtable();
		vars.Add("scale", scaleTo);
		vars.Add("time", 0.8f);
		vars.Add("islocal", true);
		vars.Add("oncomplete", "_HandleShrinkComplete");
		vars.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(_tinyBrick.gameObject, vars);
	}
	
	private void _HandleShrinkComplete()
	{
		_tinyBrick.floating = false;
		_EventCastDone();
	}
}
