using UnityEngine;

/// <summary>
/// Shakes harder the closer the brick that started it (the event's object, else the falling brick)
/// comes to the top of the tower.
/// </summary>
public class BrickDistanceShaker : Shaker
{
	private const float _FULL_SHAKE_DISTANCE = 10f;
	private Transform _brick;

	public override void StartEffect(BaseEvent evt)
	{
		GameObject target = evt.data as GameObject;
		if (target != null) {
			_brick = target.transform;
		} else if (Singleton<BrickManager>.Instance.currentBrick != null) {
			_brick = Singleton<BrickManager>.Instance.currentBrick.transform;
		}
		base.StartEffect(evt);
	}

	protected override void _PlaceAtRandomPositions()
	{
		Vector2 amount = _shakeAmount;
		if (_brick != null) {
			float distance = Mathf.Abs(_brick.position.y - Singleton<VarManager>.Instance.GetVar<float>("Height"));
			float factor = Mathf.Clamp01(1f - distance / _FULL_SHAKE_DISTANCE);
			_shakeAmount = new Vector2(amount.x * factor, amount.y * factor);
		}
		base._PlaceAtRandomPositions();
		_shakeAmount = amount;
	}
}
