using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the power-ups and, during a round, lets one of the available ones float up every so often
/// for the player to tap. A tapped power-up is cast at once, or on the next brick when it has
/// nothing to act on yet.
/// </summary>
public class PowerUpManager : Singleton<PowerUpManager>
{
	private const string _FLOATING_POWERUP = "FLOATING_POWERUP";

	// Seconds of play between two floating power-ups.
	public float spawnInterval = 12f;
	// Power-ups are only cast from the floating pickups; there are no power-up buttons.
	public bool powerUpButtonsAvailable;

	private List<PowerUp> _powerUps = new List<PowerUp>();
	private PowerUp _activePowerUp;
	private PowerUp _pendingPowerUp;
	private GameObject _floatingPowerUp;
	private bool _running;
	private float _spawnTimer;

	public void RegisterPowerUp(PowerUp powerUp)
	{
		_powerUps.Add(powerUp);
	}

	/// <summary>
	/// Registers the upgrade levels the power-ups read that nothing else has registered; each starts
	/// at level 1 and is saved.
	/// </summary>
	public void Init()
	{
		List<string> levelVars = new List<string>();
		foreach (PowerUp powerUp in _powerUps) {
			if (!(powerUp is InstantPowerUp)) {
				levelVars.Add(powerUp.id);
			}
		}
		levelVars.Add("UpgradableHealth");
		foreach (string varName in levelVars) {
			if (!Singleton<VarManager>.Instance.HasVar(varName)) {
				Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>(varName, 1));
				Singleton<SaveDataManager>.Instance.RegisterVar(varName);
			}
		}

		Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleStartGame);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleEndGame);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME, _HandleEndGame);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleStartGame);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleEndGame);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.END_GAME, _HandleEndGame);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
		}
	}

	public PowerUp GetPowerUpById(string id)
	{
		foreach (PowerUp powerUp in _powerUps) {
			if (powerUp.id == id) {
				return powerUp;
			}
		}
		return null;
	}

	public GameObject SpawnFloatingPowerup(PowerUp powerUp)
	{
		DespawnFloatingPowerup(false);
		_floatingPowerUp = Singleton<ResourceManager>.Instance.InstantiateByName(_FLOATING_POWERUP, Vector3.zero, GameObject.Find("/GameWorld"));
		FloatingPowerUp floating = _floatingPowerUp.GetComponent<FloatingPowerUp>();
		floating.powerUp = powerUp;
		floating.baseY = Singleton<VarManager>.Instance.GetVar<float>("Height") + Singleton<SettingsManager>.Instance.brickSpawnOffset / 2f;
		return _floatingPowerUp;
	}

	/// <summary>
	/// Removes the floating power-up; one that drifted away untapped is reported despawned.
	/// </summary>
	public void DespawnFloatingPowerup(bool driftedAway)
	{
		if (_floatingPowerUp == null) {
			return;
		}
		Destroy(_floatingPowerUp);
		_floatingPowerUp = null;
		_spawnTimer = 0f;
		if (driftedAway) {
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.POWERUP_DESPAWNED));
		}
	}

	public void AcquirePowerUp(FloatingPowerUp floating)
	{
		PowerUp powerUp = floating.powerUp;
		InstantPowerUp instantPowerUp = powerUp as InstantPowerUp;
		if (instantPowerUp != null) {
			instantPowerUp.pickupPosition = floating.transform.position;
		}
		if (floating.gameObject == _floatingPowerUp) {
			_floatingPowerUp = null;
			_spawnTimer = 0f;
		}
		Destroy(floating.gameObject);
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.POWERUP_ACQUIRED, powerUp.id));
		_pendingPowerUp = powerUp;
		_ExecutePending();
	}

	private void _ExecutePending()
	{
		if (_pendingPowerUp != null && _activePowerUp == null && _pendingPowerUp.Execute()) {
			_pendingPowerUp = null;
		}
	}

	void Update()
	{
		if (!_running || _floatingPowerUp != null || _pendingPowerUp != null || Singleton<StateManager>.Instance.state != StateManager.GAME) {
			return;
		}
		_spawnTimer += Time.deltaTime;
		if (_spawnTimer < (Singleton<SettingsManager>.Instance.debugHighPowerupFreq ? spawnInterval / 4f : spawnInterval)) {
			return;
		}
		_spawnTimer = 0f;
		List<PowerUp> available = new List<PowerUp>();
		foreach (PowerUp powerUp in _powerUps) {
			if (powerUp.isAvailable) {
				available.Add(powerUp);
			}
		}
		if (available.Count > 0) {
			SpawnFloatingPowerup(available[Random.Range(0, available.Count)]);
		}
	}

	private void _HandleStartGame(BaseEvent evt)
	{
		_running = true;
		_spawnTimer = 0f;
		_pendingPowerUp = null;
		// What the last round's power-ups left behind goes.
		foreach (PowerUp powerUp in _powerUps) {
			powerUp.Cleanup();
		}
	}

	private void _HandleEndGame(BaseEvent evt)
	{
		_running = false;
		_pendingPowerUp = null;
		DespawnFloatingPowerup(false);
		if (_activePowerUp != null) {
			_activePowerUp.Cleanup();
		}
	}

	private void _HandleBrickSpawned(BaseEvent evt)
	{
		_ExecutePending();
	}

	public List<PowerUp> powerUps {
		get { return _powerUps; }
	}

	public PowerUp activePowerUp {
		get { return _activePowerUp; }
		set { _activePowerUp = value; }
	}

	public bool powerUpActive {
		get { return _activePowerUp != null; }
	}
}
