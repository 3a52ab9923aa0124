using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Brings the enemy wizards into the rounds of the worlds they are registered for: each one waits for
/// its height, is spawned from the layout named by its id under GameWorld and is removed when it is
/// done. Counts every enemy's starts and ends into the vars its level and the unlock chain read.
/// </summary>
public class EnemyManager : Singleton<EnemyManager>
{
	public event Action<string> EnemyStateChanged;

	// Tower height of a round's first enemy, and the height between one enemy and the next.
	public float firstEnemyHeight = 8f;
	public float enemyHeightInterval = 20f;
	// The enemy is spawned this far below its height, so it has slid in when the tower gets there.
	public float spawnLead = 3f;

	private Dictionary<string, List<EnemyData>> _worldEnemies = new Dictionary<string, List<EnemyData>>();
	private List<EnemyData> _enemies = new List<EnemyData>();
	private Enemy _currentEnemy;
	private List<EnemyData> _roundEnemies;
	private float _nextEnemyHeight;
	private bool _inFirstEnemyFlow;

	public void RegisterEnemy(string worldId, EnemyData enemyData)
	{
		if (!_worldEnemies.ContainsKey(worldId)) {
			_worldEnemies.Add(worldId, new List<EnemyData>());
		}
		_worldEnemies[worldId].Add(enemyData);

		if (!_enemies.Contains(enemyData)) {
			_enemies.Add(enemyData);
			_RegisterCounter(enemyData.id + "_Count", false);
			_RegisterCounter(enemyData.id + "_Count_Total", true);
			_RegisterCounter(enemyData.id + "_End_Count", false);
			_RegisterCounter(enemyData.id + "_End_Count_Total", true);
		}
	}

	public void Init()
	{
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleStartGame);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleEndGame);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME, _HandleEndGame);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.INGAME_EVENT_STARTED, _HandleInGameEventStarted);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.INGAME_EVENT_ENDED, _HandleInGameEventEnded);
		Singleton<EventManager>.Instance.AddEventListener("Height", _HandleHeightChanged);
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleStartGame);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleEndGame);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.END_GAME, _HandleEndGame);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.INGAME_EVENT_STARTED, _HandleInGameEventStarted);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.INGAME_EVENT_ENDED, _HandleInGameEventEnded);
			Singleton<EventManager>.Instance.RemoveEventListener("Height", _HandleHeightChanged);
		}
	}

	/// <summary>
	/// The first enemy met in its first flow introduces itself once; after that it needs no
	/// introduction until the flow ends. Any other enemy introduces itself until it has been shown.
	/// </summary>
	public bool EnemyRequiresIntroduction(Enemy enemy)
	{
		if (firstEnemy != null && firstEnemy == enemy.enemyData && _inFirstEnemyFlow
		    && Singleton<VarManager>.Instance.GetVar<float>(enemy.enemyData.id + "_End_Count_Total") > 0) {
			return false;
		}
		return !Singleton<VarManager>.Instance.GetVar<bool>(enemy.enemyData.id + EnemyData.INTRODUCTION_SHOWN);
	}

	#region Round

	private void _HandleStartGame(BaseEvent evt)
	{
		_RemoveCurrentEnemy(false);
		foreach (EnemyData enemyData in _enemies) {
			Singleton<VarManager>.Instance.SetVar<int>(enemyData.id + "_Count", 0);
			Singleton<VarManager>.Instance.SetVar<int>(enemyData.id + "_End_Count", 0);
		}
		string worldId = Singleton<WorldManager>.Instance.currentWorld.id;
		_roundEnemies = _worldEnemies.ContainsKey(worldId) ? _worldEnemies[worldId] : null;
		_nextEnemyHeight = firstEnemyHeight;
		if (Singleton<SettingsManager>.Instance.debugHighEnemyFreq) {
			_nextEnemyHeight = 0f;
		}
	}

	private void _HandleEndGame(BaseEvent evt)
	{
		// The enemy stops itself on these events; no other one comes this round.
		_roundEnemies = null;
	}

	private void _HandleHeightChanged(BaseEvent evt)
	{
		if (_roundEnemies == null || _currentEnemy != null) {
			return;
		}
		if (Singleton<VarManager>.Instance.GetVar<float>("Height") >= _nextEnemyHeight - spawnLead) {
			_SpawnEnemy(_PickEnemy());
		}
	}

	/// <summary>
	/// In a world that has it, the first enemy comes first, until it has been met to its end once;
	/// otherwise an unlocked enemy not yet introduced comes first, else any unlocked one.
	/// </summary>
	private EnemyData _PickEnemy()
	{
		_inFirstEnemyFlow = firstEnemy != null && _roundEnemies.Contains(firstEnemy)
			&& Singleton<VarManager>.Instance.GetVar<int>(firstEnemy.id + "_End_Count_Total") == 0;
		if (_inFirstEnemyFlow) {
			return firstEnemy;
		}
		List<EnemyData> unlocked = new List<EnemyData>();
		foreach (EnemyData enemyData in _roundEnemies) {
			if (enemyData.unlocked) {
				if (!Singleton<VarManager>.Instance.GetVar<bool>(enemyData.id + EnemyData.INTRODUCTION_SHOWN)) {
					return enemyData;
				}
				unlocked.Add(enemyData);
			}
		}
		return unlocked[UnityEngine.Random.Range(0, unlocked.Count)];
	}

	private void _SpawnEnemy(EnemyData enemyData)
	{
		GameObject enemyObject = (GameObject)Instantiate(Singleton<ResourceManager>.Instance.GetByName(enemyData.id));
		enemyObject.name = enemyData.id;
		enemyObject.transform.parent = GameObject.Find("/GameWorld").transform;
		Enemy enemy = enemyObject.GetComponent<Enemy>();
		enemy.eventHeight = _nextEnemyHeight;
		enemy.enemyData = enemyData;
		enemy.varPicker.selected = enemyData.id;
		enemy.transform.position = new Vector3(0f, Mathf.Max(_nextEnemyHeight, Singleton<VarManager>.Instance.GetVar<float>("Height")) + EnemyStateController.EXTRA_EVENT_HEIGHT, 4f);
		// The layout's root is inactive, so the enemy wakes up with its data set.
		enemyObject.SetActive(true);

		_currentEnemy = enemy;
		enemy.StateChanged += _HandleEnemyStateChanged;
		enemy.Done += _HandleEnemyDone;
		_nextEnemyHeight += enemyHeightInterval;
		enemy.Init();
	}

	private void _HandleEnemyStateChanged(StateEvent stateEvent)
	{
		if (EnemyStateChanged != null) {
			EnemyStateChanged(stateEvent.stateName);
		}
	}

	private void _HandleEnemyDone(Enemy enemy)
	{
		if (enemy == _currentEnemy) {
			_RemoveCurrentEnemy(true);
		}
	}

	private void _RemoveCurrentEnemy(bool cleanedUp)
	{
		if (_currentEnemy == null) {
			return;
		}
		Enemy enemy = _currentEnemy;
		_currentEnemy = null;
		enemy.StateChanged -= _HandleEnemyStateChanged;
		enemy.Done -= _HandleEnemyDone;
		if (!cleanedUp) {
			enemy.Cleanup(false);
		}
		Destroy(enemy.gameObject);
		if (EnemyStateChanged != null) {
			EnemyStateChanged(null);
		}
		// A later enemy never comes before the tower has grown past the one that just left.
		_nextEnemyHeight = Mathf.Max(_nextEnemyHeight, Singleton<VarManager>.Instance.GetVar<float>("Height") + enemyHeightInterval / 2f);
	}

	#endregion

	#region Counters

	private void _RegisterCounter(string varName, bool saved)
	{
		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>(varName, 0));
		if (saved) {
			Singleton<SaveDataManager>.Instance.RegisterVar(varName);
			Singleton<SaveDataManager>.Instance.RegisterSaveEvent(varName);
		}
	}

	private void _HandleInGameEventStarted(BaseEvent evt)
	{
		_Count((string)evt.data);
	}

	private void _HandleInGameEventEnded(BaseEvent evt)
	{
		_Count((string)evt.data);
	}

	private void _Count(string name)
	{
		if (Singleton<VarManager>.Instance.HasVar(name + "_Count")) {
			Singleton<VarManager>.Instance.AddToVar<int>(name + "_Count", 1);
			Singleton<VarManager>.Instance.AddToVar<int>(name + "_Count_Total", 1);
		}
	}

	#endregion

	#region Properties

	public EnemyData firstEnemy { get; set; }

	public bool inFirstEnemyFlow {
		get { return _inFirstEnemyFlow; }
	}

	public Enemy currentEnemy {
		get { return _currentEnemy; }
	}

	public string enemyState {
		get { return _currentEnemy != null ? _currentEnemy.state : null; }
	}

	#endregion
}
