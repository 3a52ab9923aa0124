using UnityEngine;

/// <summary>
/// Base of an enemy's states: knows the enemy and its controller, and while enabled keeps the enemy
/// hovering above the tower as the Height changes.
/// </summary>
public class EnemyStateController : StateController
{
	// World units the enemy sits above its event height or the tower.
	public const float EXTRA_EVENT_HEIGHT = 4f;

	protected Enemy _enemy;

	private float _targetY;
	private bool _following;

	void Awake()
	{
		_enemy = GetComponent<Enemy>();
	}

	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		_following = true;
		_UpdateTargetY();
		Singleton<EventManager>.Instance.AddEventListener("Height", _HandleHeightChanged);
	}

	public override void Disable(string prevStateName)
	{
		base.Disable(prevStateName);
		_following = false;
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("Height", _HandleHeightChanged);
		}
	}

	/// <summary>
	/// Eases toward the target at 75% of the gap per second and snaps within 0.1.
	/// </summary>
	public override void UpdateController()
	{
		Vector3 pos = _enemy.transform.position;
		if (_following && pos.y != _targetY) {
			float nextY = pos.y + (_targetY - pos.y) * 0.75f * Time.deltaTime;
			if (Mathf.Abs(nextY - _targetY) < 0.1f) {
				nextY = _targetY;
			}
			pos.y = nextY;
			_enemy.transform.position = pos;
		}
	}

	protected virtual void _HandleHeightChanged(BaseEvent evt)
	{
		_UpdateTargetY();
	}

	private void _UpdateTargetY()
	{
		_targetY = Mathf.Max(Singleton<VarManager>.Instance.GetVar<float>("Height"), _enemy.eventHeight) + EXTRA_EVENT_HEIGHT;
	}

	protected EnemyController _enemyController {
		get {
			GameObject enemyObject = _enemySharedData.gameObject;
			return enemyObject != null ? enemyObject.GetComponent<EnemyController>() : null;
		}
	}

	protected EnemySharedStateData _enemySharedData {
		get {
			EnemySharedStateData data = _sharedData as EnemySharedStateData;
			if (data.gameObject == null) {
				data.gameObject = GetComponentInChildren<EnemyController>().gameObject;
			}
			return data;
		}
	}

	public Vector3 enemyPosition {
		get { return _enemySharedData.gameObject.transform.position; }
	}
}
