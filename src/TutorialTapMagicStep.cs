/*
 * Spawns a floating powerup and finishes the step only when the player picks it up. If the powerup
 * despawns first, another one is spawned in its place. The listeners added in StartStep are
 * removed in CleanUp, which also destroys any powerup still floating.
 */
using UnityEngine;

public class TutorialTapMagicStep : TutorialPanelStep
{
	private GameObject _floatingPowerup;
	public string powerUpName;

	public override void StartStep() {
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.POWERUP_DESPAWNED, _HandlePerkDespawned);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.POWERUP_ACQUIRED, _HandlePerkAquired);
		_SpawnPerk();
		
		base.StartStep();
	}
	public override void CleanUp() {
		base.CleanUp();

		if(_floatingPowerup != null) {
			Destroy(_floatingPowerup);
		}
		
		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_DESPAWNED, _HandlePerkDespawned);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_ACQUIRED, _HandlePerkAquired);
		}
	}
	private void _HandlePerkAquired(BaseEvent evt) {
		Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.POWERUP_ACQUIRED, _HandlePerkAquired);
		base.Continue();
	}
	private void _HandlePerkDespawned(BaseEvent evt) {
		_SpawnPerk();
	}
	private void _SpawnPerk() {
		_floatingPowerup = Singleton<PowerUpManager>.Instance.SpawnFloatingPowerup(Singleton<PowerUpManager>.Instance.GetPowerUpById(powerUpName));
		_floatingPowerup.GetComponent<FloatingPowerUp>().baseY = 9f;
	}
	/// <summary>
	/// Left empty so the manager's tap-driven Continue cannot skip this step; only the pickup
	/// handler advances through base.Continue.
	/// </summary>
	public override void Continue() {

	}
}
