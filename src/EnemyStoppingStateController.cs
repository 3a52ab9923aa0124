/// <summary>
/// The end of an encounter, with the state data telling whether it ended naturally (the enemy moved
/// out) or was cut short (game over, end of the round). A natural end is counted and lets bricks
/// spawn again.
/// </summary>
public class EnemyStoppingStateController : EnemyStateController
{
	public override void Enable(string prevStateName, object data = null)
	{
		bool natural = data is bool && (bool)data;
		if (_enemyController != null) {
			_enemyController.Stop();
		}
		string selectedVar = _enemy.selectedVar;
		_enemy.Cleanup(natural);
		if (natural) {
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.INGAME_EVENT_ENDED, selectedVar + "_End"));
			Singleton<BrickManager>.Instance.ResumeSpawn();
		}
		_enemy.OnDone();
	}
}
