/// <summary>
/// The enemy leaves: after its last cast it laughs first, after a zap it just goes. Once off screen
/// its encounter is over.
/// </summary>
public class EnemyMoveOutStateController : EnemyStateController
{
	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		_enemyController.Stop();
		_enemyController.OnMoveOutDone += _HandleMoveOutDone;
		if (prevStateName == "CASTING") {
			_enemyController.StartLaughing();
		} else {
			_enemyController.MoveOut();
		}
	}

	public override void Disable(string prevStateName)
	{
		base.Disable(prevStateName);
		if (_enemyController != null) {
			_enemyController.OnMoveOutDone -= _HandleMoveOutDone;
		}
	}

	private void _HandleMoveOutDone()
	{
		_enemyController.OnMoveOutDone -= _HandleMoveOutDone;
		_enemy.OnMovedOut();
		_enemy.ChangeState("STOPPING", true);
	}
}
