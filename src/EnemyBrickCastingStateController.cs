/*
 * Runs a held brick shake between the spell's trigger and its end. _ExecuteSpell takes the current
 * brick, floats it and starts the timer. UpdateController then jitters the brick sideways for
 * _SHAKE_TIME and calls _HandleBrickShakeDone, which subclasses override to act on the brick.
 * Disable during a shake puts the brick back and unfloats it.
 */
using UnityEngine;

/// <summary>
/// A cast on the falling brick: the brick is held and shaken, then the spell acts on it. With no
/// brick left to act on, the cast is done at once.
/// </summary>
public class EnemyBrickCastingStateController : EnemyCastingStateController
{
	private const float _SHAKE_TIME = 0.4f;
	private const float _SHAKE_AMOUNT = 0.1f;

	protected Brick _currentBrick;

	/// <summary>
	/// -1 means no shake is running; otherwise it holds the seconds elapsed.
	/// </summary>
	private float _shakeTime = -1f;
	/// <summary>
	/// The offset applied last frame, taken back before the next one so jitter never drifts the
	/// brick.
	/// </summary>
	private Vector3 _shakeOffset;

	public override void Enable(string prevStateName, object data = null)
	{
		_currentBrick = null;
		_shakeTime = -1f;
		base.Enable(prevStateName, data);
	}

	public override void Disable(string prevStateName)
	{
		if (_shakeTime >= 0f) {
			_StopShake();
		}
		base.Disable(prevStateName);
	}

	protected override void _ExecuteSpell()
	{
		_currentBrick = Singleton<BrickManager>.Instance.currentBrick;
		if (_currentBrick == null) {
			_EventCastDone();
			return;
		}
		_currentBrick.floating = true;
		_shakeTime = 0f;
		_shakeOffset = Vector3.zero;
	}

	public override void UpdateController()
	{
		base.UpdateController();
		if (_shakeTime < 0f) {
			return;
		}
		// The brick went away mid-shake, so the cast ends without acting on it.
		if (_currentBrick == null) {
			_shakeTime = -1f;
			_EventCastDone();
			return;
		}
		_shakeTime += Time.deltaTime;
		// Example: previous offset -0.03 and new 0.07 move the brick by +0.10; once the time
		// reaches 0.4 the new offset is zero, so the brick returns exactly.
		Vector3 offset = _shakeTime < _SHAKE_TIME ? new Vector3(Random.Range(-_SHAKE_AMOUNT, _SHAKE_AMOUNT), 0f, 0f) : Vector3.zero;
		_currentBrick.transform.position += offset - _shakeOffset;
		_shakeOffset = offset;
		if (_shakeTime >= _SHAKE_TIME) {
			// The offset is already zero here, so this only clears the timer and floating.
			_StopShake();
			_HandleBrickShakeDone();
		}
	}

	private void _StopShake()
	{
		_shakeTime = -1f;
		if (_currentBrick != null) {
			_currentBrick.transform.position -= _shakeOffset;
			_currentBrick.floating = false;
		}
		_shakeOffset = Vector3.zero;
	}

	protected virtual void _HandleBrickShakeDone()
	{
		_EventCastDone();
	}
}
