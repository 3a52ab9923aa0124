/// <summary>
/// The enemy slides in; then it waits for its height.
/// </summary>
public class EnemyFeedForwardStateController : EnemyStateController
{
	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		_enemyController.OnFeedForwardDone += _HandleFeedForwardDone;
		_enemyController.StartFeedForward();
	}

	public override void Disable(string prevStateName)
	{
		base.Disable(prevStateName);
		if (_enemyController != null) {
			_enemyController.OnFeedForwardDone -= _HandleFeedForwardDone;
		}
	}

	private void _HandleFeedForwardDone()
	{
		_enemy.state = "WAIT_TO_START";
	}
}
