/// <summary>
/// One cast: the enemy plays its cast clip, the spell runs on the clip's frame event, and once both
/// the clip and the spell are done the enemy waits for the next brick, or moves out after its last
/// cast.
/// </summary>
public class EnemyCastingStateController : EnemyStateController
{
	private int _castCount;
	private bool _enemyCasting;
	private bool _eventCasting;

	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		_castCount++;
		_enemyCasting = true;
		_eventCasting = true;
		_enemyController.OnCastExecuteStart += _HandleCastExecuteStart;
		_enemyController.OnCastDone += _HandleCastDone;
		_enemyController.StartCast();
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.ENEMY_CAST_SEQUENCE_START));
	}

	public override void Disable(string prevStateName)
	{
		base.Disable(prevStateName);
		if (_enemyController != null) {
			_enemyController.OnCastExecuteStart -= _HandleCastExecuteStart;
			_enemyController.OnCastDone -= _HandleCastDone;
		}
	}

	protected virtual void _ExecuteSpell()
	{
	}

	protected void _EventCastDone()
	{
		_eventCasting = false;
		_CheckCastSequenceDone();
	}

	private void _HandleCastExecuteStart()
	{
		_enemyController.OnCastExecuteStart -= _HandleCastExecuteStart;
		_ExecuteSpell();
	}

	private void _HandleCastDone()
	{
		_enemyController.OnCastDone -= _HandleCastDone;
		_enemyCasting = false;
		_CheckCastSequenceDone();
	}

	private void _CheckCastSequenceDone()
	{
		if (_eventCasting || _enemyCasting || _enemy.state != "CASTING") {
			return;
		}
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.ENEMY_CAST_SEQUENCE_DONE));
		if (_castCount >= _enemy.maxCastCount) {
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.ENEMY_CAST_DONE));
			_enemy.state = "MOVE_OUT";
		} else {
			_enemy.state = "WAIT_TO_CAST";
		}
	}
}
