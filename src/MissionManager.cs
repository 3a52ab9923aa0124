using System.Collections.Generic;

/// <summary>
/// The missions of each world. A world's level is the saved int var named by the world id (0 while
/// locked, then 1, 2, ... up to SettingsManager.finalWorldLevel, where it is completed); its three
/// mission slots are the string vars "<world>ActiveMission1".."3" holding mission ids. A slot whose
/// mission is finished takes the next mission of the level not finished yet; when every mission of
/// the level is finished the world levels up and the slots fill with the next level's missions.
/// Only the selected world's missions watch the round.
/// </summary>
public class MissionManager : Singleton<MissionManager>
{
	public const int ACTIVE_MISSION_COUNT = 3;
	private const int _WORLD_COUNT = 6;

	private List<string> _worldIds = new List<string>();
	private Dictionary<string, List<Mission>> _worldMissions = new Dictionary<string, List<Mission>>();
	private Dictionary<string, Mission> _missions = new Dictionary<string, Mission>();
	private bool _initialized;

	public void Init()
	{
		if (_initialized)
		{
			return;
		}
		_initialized = true;

		VarManager vars = Singleton<VarManager>.Instance;
		for (int w = 0; w < _WORLD_COUNT; w++)
		{
			string worldId = "WORLD_" + (w + 1);
			_worldIds.Add(worldId);

			// The world registers its level var; until then the first world is open.
			if (!vars.HasVar(worldId))
			{
				vars.RegisterVar<int>(new VarData<int>(worldId, w == 0 ? 1 : 0));
			}
			Singleton<EventManager>.Instance.AddEventListener(worldId, _HandleWorldLevelChanged);
			for (int slot = 1; slot <= ACTIVE_MISSION_COUNT; slot++)
			{
				vars.RegisterVar<string>(new VarData<string>(worldId + "ActiveMission" + slot, string.Empty));
				Singleton<SaveDataManager>.Instance.RegisterVar(worldId + "ActiveMission" + slot);
			}

			// Targets by world level; later worlds ask a little more.
			_AddMission(worldId, new Mission(worldId + "_BRICKS", "MISSION_BRICKS", 1,
				new VarMissionTarget("BricksInTower_MaxInGame", _Targets(new float[] { 5, 8, 10, 12, 15, 20 }, w * 2), VarMissionTarget.HIGHER_THAN_OR_EQUAL, false, "{TARGET}")));
			_AddMission(worldId, new Mission(worldId + "_HEIGHT", "MISSION_HEIGHT", 1,
				new VarMissionTarget("Score_MaxInGame", _Targets(new float[] { 80, 100, 120, 150, 180, 200 }, w * 20), VarMissionTarget.HIGHER_THAN_OR_EQUAL, false, "{TARGET}")));
			_AddMission(worldId, new Mission(worldId + "_LOW_TOWER", "MISSION_LOW_TOWER", 2,
				new VarMissionTarget("BricksInTower_MaxInGame", _Targets(new float[] { 6, 8, 10, 12, 14, 16 }, w * 2), VarMissionTarget.HIGHER_THAN_OR_EQUAL, false, "{TARGET}"),
				new VarMissionTarget("Score_MaxInGame", _Targets(new float[] { 50, 60, 70, 80, 90, 100 }, w * 10), VarMissionTarget.LOWER_THAN, false, "{HEIGHT}")));
			_AddMission(worldId, new Mission(worldId + "_COINS", "MISSION_COINS", 1,
				new VarMissionTarget("CoinsEarned", _Targets(new float[] { 5, 10, 15, 20, 25, 30 }, w * 5), VarMissionTarget.HIGHER_THAN_OR_EQUAL, false, "{TARGET}")));

			_FillSlots(worldId);
		}

		Singleton<EventManager>.Instance.AddEventListener("SelectedWorld", _HandleWorldSelected);
		_ActivateSelectedWorld();
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener("SelectedWorld", _HandleWorldSelected);
			foreach (string worldId in _worldIds)
			{
				Singleton<EventManager>.Instance.RemoveEventListener(worldId, _HandleWorldLevelChanged);
			}
		}
	}

	public bool hasMissionsToFinish
	{
		get { return GetMissionsToFinish(_selectedWorldId).Count > 0; }
	}

	/// <summary>
	/// The mission whose id the var holds (a mission slot), or null.
	/// </summary>
	public Mission GetMissionByVarName(string varName)
	{
		if (!Singleton<VarManager>.Instance.HasVar(varName))
		{
			return null;
		}
		Mission mission;
		string missionId = Singleton<VarManager>.Instance.GetVarString(varName);
		return missionId != null && _missions.TryGetValue(missionId, out mission) ? mission : null;
	}

	public List<Mission> GetMissionsToFinish(string worldId)
	{
		List<Mission> missions = new List<Mission>();
		foreach (Mission mission in _GetActiveMissions(worldId))
		{
			if (mission.isCompleted)
			{
				missions.Add(mission);
			}
		}
		return missions;
	}

	/// <summary>
	/// True while a mission of the selected world watches the var and is neither completed nor
	/// failed this round.
	/// </summary>
	public bool HasMissionWithVarName(string varName)
	{
		foreach (Mission mission in _GetActiveMissions(_selectedWorldId))
		{
			if (mission.isCompleted || mission.isFailed)
			{
				continue;
			}
			foreach (MissionTarget target in mission.targets)
			{
				if (target is VarMissionTarget && ((VarMissionTarget)target).varName == varName)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// A round starts: the selected world's missions start it unfailed.
	/// </summary>
	public void StartRound()
	{
		foreach (Mission mission in _GetActiveMissions(_selectedWorldId))
		{
			mission.StartRound();
		}
	}

	/// <summary>
	/// Takes a completed mission out of its slot; the slot takes the next mission of the level, and
	/// the world levels up once the level has none left.
	/// </summary>
	public void FinishMission(Mission mission)
	{
		string worldId;
		string slotVar = _GetSlotVar(mission, out worldId);
		if (slotVar == null)
		{
			return;
		}

		mission.Finish();
		Singleton<VarManager>.Instance.SetVar<string>(slotVar, string.Empty);
		_FillSlots(worldId);

		if (_GetActiveMissions(worldId).Count == 0)
		{
			_LevelUp(worldId);
		}
		else if (worldId == _selectedWorldId)
		{
			_ActivateSelectedWorld();
		}
	}

	/// <summary>
	/// The paid skip: the mission counts as completed and is finished on the next MISSION_UPDATE.
	/// </summary>
	public void ForceFinishMission(Mission mission)
	{
		if (!mission.isCompleted)
		{
			mission.ForceComplete();
		}
	}

	private void _LevelUp(string worldId)
	{
		// The completed level is reported first; the world var's change then fills the slots with
		// the next level's missions (and opens the next world after the last level).
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.WORLD_LEVEL_COMPLETED, worldId));
		Singleton<VarManager>.Instance.AddToVar<int>(worldId, 1);
		Singleton<EventManager>.Instance.DispatchEvent(new ProgressEvent(ProgressEvent.LEVEL_UP, worldId));
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.LEVEL_UP_COMPLETED, worldId));
	}

	private void _FillSlots(string worldId)
	{
		VarManager vars = Singleton<VarManager>.Instance;
		int level = _GetMissionLevel(worldId);
		if (level < 0 || level >= Singleton<SettingsManager>.Instance.finalWorldLevel - 1)
		{
			return;
		}

		List<Mission> active = _GetActiveMissions(worldId);
		for (int slot = 1; slot <= ACTIVE_MISSION_COUNT; slot++)
		{
			string slotVar = worldId + "ActiveMission" + slot;
			if (GetMissionByVarName(slotVar) != null)
			{
				continue;
			}
			Mission next = _worldMissions[worldId].Find(m => m.finishedLevels <= level && !active.Contains(m));
			if (next == null)
			{
				return;
			}
			active.Add(next);
			vars.SetVar<string>(slotVar, next.id);
		}
	}

	private void _ActivateSelectedWorld()
	{
		string selectedWorldId = _selectedWorldId;
		foreach (string worldId in _worldIds)
		{
			List<Mission> active = worldId == selectedWorldId ? _GetActiveMissions(worldId) : new List<Mission>();
			foreach (Mission mission in _worldMissions[worldId])
			{
				if (active.Contains(mission))
				{
					// A world whose level changed plays its missions at the new level.
					if (!mission.isActive || mission.level != _GetMissionLevel(worldId))
					{
						mission.Activate(_GetMissionLevel(worldId));
					}
				}
				else if (mission.isActive)
				{
					mission.DeActivate();
				}
			}
		}
	}

	/// <summary>
	/// The index of the level being played (world level 1 plays the missions' first targets).
	/// </summary>
	private int _GetMissionLevel(string worldId)
	{
		return Singleton<VarManager>.Instance.GetVar<int>(worldId) - 1;
	}

	private List<Mission> _GetActiveMissions(string worldId)
	{
		List<Mission> missions = new List<Mission>();
		for (int slot = 1; slot <= ACTIVE_MISSION_COUNT; slot++)
		{
			Mission mission = GetMissionByVarName(worldId + "ActiveMission" + slot);
			if (mission != null)
			{
				missions.Add(mission);
			}
		}
		return missions;
	}

	private string _GetSlotVar(Mission mission, out string worldId)
	{
		foreach (string id in _worldIds)
		{
			for (int slot = 1; slot <= ACTIVE_MISSION_COUNT; slot++)
			{
				if (GetMissionByVarName(id + "ActiveMission" + slot) == mission)
				{
					worldId = id;
					return id + "ActiveMission" + slot;
				}
			}
		}
		worldId = null;
		return null;
	}

	private void _AddMission(string worldId, Mission mission)
	{
		if (!_worldMissions.ContainsKey(worldId))
		{
			_worldMissions[worldId] = new List<Mission>();
		}
		_worldMissions[worldId].Add(mission);
		_missions[mission.id] = mission;
		mission.Init();
	}

	private float[] _Targets(float[] targets, float add)
	{
		float[] result = new float[targets.Length];
		for (int i = 0; i < targets.Length; i++)
		{
			result[i] = targets[i] + add;
		}
		return result;
	}

	private void _HandleWorldLevelChanged(BaseEvent evt)
	{
		string worldId = evt.type;
		_FillSlots(worldId);
		if (worldId == _selectedWorldId)
		{
			_ActivateSelectedWorld();
		}
	}

	private void _HandleWorldSelected(BaseEvent evt)
	{
		_ActivateSelectedWorld();
	}

	private string _selectedWorldId
	{
		get
		{
			VarManager vars = Singleton<VarManager>.Instance;
			string worldId = vars.HasVar("SelectedWorld") ? vars.GetVarString("SelectedWorld") : null;
			return string.IsNullOrEmpty(worldId) ? "WORLD_1" : worldId;
		}
	}
}
