using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the bricks of a round: spawns one falling brick at a time above the tower, hands it to the
/// input each frame, and keeps the tower's vars (height, level, bricks, coins) as bricks land, drop
/// or are removed.
/// </summary>
public class BrickManager : Singleton<BrickManager>
{
	public InputManager inputManager;
	public GameObject[] brickPrefabs;
	public GameObject brickContainer;
	public GameObject dangerLabelPrefab;
	public GameObject labelContainer;
	/// <summary>
	/// A brick this far below the lowest platform's top is dropped.
	/// </summary>
	public float dropDistance = 4f;
	public int maxLabels = 3;

	private List<Brick> _bricks = new List<Brick>();
	private List<Platform> _platforms = new List<Platform>();
	private Brick _currentBrick;
	private bool _running;
	private bool _spawnPaused;
	private int _labelCount;
	private float _maxHeight;

	public Brick currentBrick { get { return _currentBrick; } }
	public List<Brick> bricks { get { return _bricks; } }
	public int labelCount { get { return _labelCount; } set { _labelCount = value; } }

	void Awake()
	{
		VarManager vars = Singleton<VarManager>.Instance;
		vars.RegisterVar<int>(new VarData<int>("NextBrick", Random.Range(0, brickPrefabs.Length)));
		vars.RegisterVar<int>(new VarData<int>("BricksInTower", 0));
		vars.RegisterVar<int>(new VarData<int>("BricksInTower_MaxInGame", 0));
	}

	void Start()
	{
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleStartGame);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleGameOver);
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleStartGame);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleGameOver);
		}
	}

	public void AddPlatform(Platform platform)
	{
		_platforms.Add(platform);
	}

	public void RemovePlatform(Platform platform)
	{
		_platforms.Remove(platform);
	}

	public void PauseSpawn()
	{
		_spawnPaused = true;
	}

	public void ResumeSpawn()
	{
		_spawnPaused = false;
	}

	/// <summary>
	/// Discards the falling brick; the next one follows.
	/// </summary>
	public void NextBrick()
	{
		Brick brick = _currentBrick;
		if (brick == null) return;
		_currentBrick = null;
		_bricks.Remove(brick);
		_Dispatch(GameEvent.BRICK_CHANGED, brick);
		_Dispatch(GameEvent.BRICK_DISCARDED, brick);
		_DestroyBrick(brick);
	}

	public void RemoveBrick(Brick brick)
	{
		if (!_bricks.Remove(brick)) return;
		if (brick == _currentBrick) {
			_currentBrick = null;
			_Dispatch(GameEvent.BRICK_CHANGED, brick);
		} else {
			Singleton<VarManager>.Instance.AddToVar<int>("BricksInTower", -1);
		}
		_Dispatch(GameEvent.BRICK_REMOVED, brick);
		_DestroyBrick(brick);
	}

	/// <summary>
	/// Clears the tower; a running round goes on with a new brick.
	/// </summary>
	public void Reset()
	{
		foreach (Brick brick in _bricks) {
			if (brick != null) _DestroyBrick(brick);
		}
		_bricks.Clear();
		_currentBrick = null;
		_maxHeight = 0f;
	}

	/// <summary>
	/// Called by a brick on its first collision.
	/// </summary>
	public void BrickLanded(Brick brick)
	{
		if (brick != _currentBrick) return;
		_currentBrick = null;
		if (!brick.large) brick.rigidbody.mass = Singleton<SettingsManager>.Instance.brickMass;
		VarManager vars = Singleton<VarManager>.Instance;
		vars.AddToVar<int>("BricksInTower", 1);
		if (vars.GetVar<int>("BricksInTower") > vars.GetVar<int>("BricksInTower_MaxInGame")) {
			vars.SetVar<int>("BricksInTower_MaxInGame", vars.GetVar<int>("BricksInTower"));
		}
		int multiplier = 1 + brick.goldenLevel;
		vars.AddToVar<int>("CoinsEarned", Singleton<SettingsManager>.Instance.coinsPerBrick * multiplier);
		if (brick.goldenLevel > 0) {
			GoldenMultiplier label = Singleton<ResourceManager>.Instance.InstantiateByName("GOLDEN_MULTIPLIER", Vector3.zero, labelContainer).GetComponent<GoldenMultiplier>();
			label.multiplier = multiplier;
			label.position = Camera.main.WorldToScreenPoint(brick.transform.position);
		}
		_Dispatch(GameEvent.BRICK_CHANGED, brick);
		_Dispatch(GameEvent.BRICK_PLACED, brick);
	}

	void Update()
	{
		if (Singleton<GameManager>.Instance.paused) return;

		_CheckDroppedBricks();
		_UpdateHeight();

		if (_currentBrick == null && _running && !_spawnPaused) {
			_SpawnBrick();
		}
		if (_currentBrick != null && inputManager != null) {
			inputManager.updateControls(_currentBrick);
		}
	}

	private void _SpawnBrick()
	{
		VarManager vars = Singleton<VarManager>.Instance;
		int index = vars.GetVar<int>("NextBrick");
		Vector3 position = new Vector3(0f, vars.GetVar<float>("Height") + Singleton<SettingsManager>.Instance.brickSpawnOffset, 5f);
		GameObject brickObject = (GameObject)Instantiate(brickPrefabs[index], position, Quaternion.identity);
		if (brickContainer != null) brickObject.transform.parent = brickContainer.transform;
		_currentBrick = brickObject.GetComponent<Brick>();
		SettingsManager settings = Singleton<SettingsManager>.Instance;
		brickObject.rigidbody.mass = settings.currentBrickMass;
		brickObject.rigidbody.drag = settings.brickDrag;
		brickObject.rigidbody.angularDrag = settings.brickAngularDrag;
		_bricks.Add(_currentBrick);
		vars.SetVar<int>("NextBrick", Random.Range(0, brickPrefabs.Length));
		_Dispatch(GameEvent.BRICK_SPAWNED, _currentBrick);
	}

	private float _platformHeight {
		get {
			float height = float.MaxValue;
			foreach (Platform platform in _platforms) {
				height = Mathf.Min(height, platform.GetRealHeight());
			}
			return _platforms.Count > 0 ? height : 0f;
		}
	}

	/// <summary>
	/// A brick that has fallen past the platform is lost and costs one Health; falling bricks get a
	/// label that follows them.
	/// </summary>
	private void _CheckDroppedBricks()
	{
		float platformHeight = _platformHeight;
		for (int i = _bricks.Count - 1; i >= 0; i--) {
			Brick brick = _bricks[i];
			if (brick == null) {
				_bricks.RemoveAt(i);
				continue;
			}
			float y = brick.transform.position.y;
			if (y < platformHeight - dropDistance) {
				_bricks.RemoveAt(i);
				if (brick == _currentBrick) {
					_currentBrick = null;
					_Dispatch(GameEvent.BRICK_CHANGED, brick);
				} else {
					Singleton<VarManager>.Instance.AddToVar<int>("BricksInTower", -1);
				}
				Singleton<VarManager>.Instance.AddToVar<int>("Health", -1);
				_Dispatch(GameEvent.BRICK_DROPPED, brick);
				_DestroyBrick(brick);
			} else if (y < platformHeight && !brick.hasLabel && brick.IsFalling() && dangerLabelPrefab != null && _labelCount < maxLabels) {
				GameObject label = (GameObject)Instantiate(dangerLabelPrefab);
				label.transform.parent = labelContainer.transform;
				DangerLabelBehaviour labelBehaviour = label.GetComponent<DangerLabelBehaviour>();
				labelBehaviour.brick = brick;
				labelBehaviour.brickManager = this;
				brick.hasLabel = true;
				_labelCount++;
			}
		}
	}

	/// <summary>
	/// Height is the top of the landed bricks that are at rest; TowerLevel and Score_MaxInGame follow
	/// the highest point of the round.
	/// </summary>
	private void _UpdateHeight()
	{
		float height = 0f;
		foreach (Brick brick in _bricks) {
			if (brick == _currentBrick || brick.IsFalling()) continue;
			foreach (BoxCollider box in brick.GetComponentsInChildren<BoxCollider>()) {
				height = Mathf.Max(height, box.bounds.max.y);
			}
		}
		VarManager vars = Singleton<VarManager>.Instance;
		if (Mathf.Abs(height - vars.GetVar<float>("Height")) > 0.001f) {
			vars.SetVar<float>("Height", height);
		}
		if (height > _maxHeight && _running) {
			_maxHeight = height;
			float score = Mathf.Round(_maxHeight * Singleton<SettingsManager>.Instance.heightToScoreFactor);
			if (score > vars.GetVar<float>("Score_MaxInGame")) vars.SetVar<float>("Score_MaxInGame", score);
			int level = Singleton<TowerLevelManager>.Instance.GetTowerLevel(_maxHeight);
			if (level > vars.GetVar<int>("TowerLevel")) {
				vars.SetVar<int>("TowerLevel", level);
				_Dispatch(GameEvent.CHECKPOINT_REACHED, level);
			}
		}
	}

	private void _HandleStartGame(BaseEvent evt)
	{
		_running = true;
		_spawnPaused = false;
		_maxHeight = 0f;
	}

	/// <summary>
	/// The round is over: the falling brick goes, the coins earned are banked and the best heights
	/// kept.
	/// </summary>
	private void _HandleGameOver(BaseEvent evt)
	{
		_running = false;
		if (_currentBrick != null) {
			_bricks.Remove(_currentBrick);
			_DestroyBrick(_currentBrick);
			_currentBrick = null;
		}
		VarManager vars = Singleton<VarManager>.Instance;
		vars.AddToVar<int>("Coins", vars.GetVar<int>("CoinsEarned"));
		float score = vars.GetVar<float>("Score_MaxInGame");
		bool newBest = score > vars.GetVar<float>("Score_MaxOverall");
		vars.SetVar<float>("Score_NewMaxOverall", newBest ? score : 0f);
		if (newBest) vars.SetVar<float>("Score_MaxOverall", score);
	}

	/// <summary>
	/// The wizard standing on the brick steps off before it goes; the brick is out of the physics at
	/// once, so nothing lands on it in the meantime.
	/// </summary>
	private void _DestroyBrick(Brick brick)
	{
		foreach (CharacterPositioner character in brick.GetComponentsInChildren<CharacterPositioner>()) {
			character.transform.parent = brickContainer != null ? brickContainer.transform.parent : null;
		}
		brick.gameObject.SetActive(false);
		Destroy(brick.gameObject);
	}

	private void _Dispatch(string eventType, object data)
	{
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(eventType, data));
	}
}
