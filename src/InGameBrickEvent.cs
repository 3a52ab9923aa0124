using UnityEngine;

/// <summary>
/// An encounter whose spell acts on the falling brick: the brick is held for a short shake, then the
/// spell runs on it.
/// </summary>
public class InGameBrickEvent : InGameEvent
{
	private const float _SHAKE_TIME = 0.4f;

	protected override void _ExecuteSpell()
	{
		if (Singleton<BrickManager>.Instance.currentBrick != null) {
			Singleton<BrickManager>.Instance.currentBrick.floating = true;
		}
		Invoke("_HandleShakeDone", _SHAKE_TIME);
	}

	private void _HandleShakeDone()
	{
		if (Singleton<BrickManager>.Instance.currentBrick != null) {
			Singleton<BrickManager>.Instance.currentBrick.floating = false;
		}
		_HandleBrickShakeDone();
	}

	protected virtual void _HandleBrickShakeDone()
	{
	}
}
