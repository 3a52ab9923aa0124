using System.Collections.Generic;

/// <summary>
/// A world of the menu. Its level is the saved int var named by its id, the number of its levels
/// completed; at SettingsManager.finalWorldLevel its final level is completed, which unlocks the
/// next world (the first world is unlocked from the start). Whether the unlock was shown is the
/// saved var "&lt;id&gt;UnlockShown".
/// </summary>
public class World : Objective
{
	private string _id;
	private World _previousWorld;
	private List<WorldLevel> _levels = new List<WorldLevel>();

	public World(string id, World previousWorld)
	{
		_id = id;
		_previousWorld = previousWorld;

		VarManager vars = Singleton<VarManager>.Instance;
		vars.RegisterVar(new VarData<int>(_id, 0));
		vars.RegisterVar(new VarData<bool>(_id + "UnlockShown", _previousWorld == null));
		foreach (string varName in new string[] { _id, _id + "UnlockShown" })
		{
			Singleton<SaveDataManager>.Instance.RegisterVar(varName);
			Singleton<SaveDataManager>.Instance.RegisterSaveEvent(varName);
		}

		Singleton<EventManager>.Instance.AddEventListener(_id, _HandleLevelChanged);
	}

	public string id
	{
		get { return _id; }
	}

	public string GetName()
	{
		return LanguageManager.Gets(_id);
	}

	public List<WorldLevel> levels
	{
		get { return _levels; }
	}

	public bool unlocked
	{
		get { return _previousWorld == null || _previousWorld.finalLevelCompleted; }
	}

	public bool unlockShown
	{
		get { return Singleton<VarManager>.Instance.GetVar<bool>(_id + "UnlockShown"); }
		set
		{
			Singleton<VarManager>.Instance.SetVar<bool>(_id + "UnlockShown", value);
			if (value)
			{
				Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.WORLD_UNLOCK_SHOWN, _id));
			}
		}
	}

	public bool finalLevelCompleted
	{
		get { return Singleton<VarManager>.Instance.GetVar<int>(_id) >= Singleton<SettingsManager>.Instance.finalWorldLevel; }
	}

	/// <summary>
	/// The level being played (the last one once all are completed).
	/// </summary>
	public WorldLevel currentLevel
	{
		get { return _GetLevel(Singleton<VarManager>.Instance.GetVar<int>(_id)); }
	}

	/// <summary>
	/// The level completed last (the first while none is).
	/// </summary>
	public WorldLevel previousLevel
	{
		get { return _GetLevel(Singleton<VarManager>.Instance.GetVar<int>(_id) - 1); }
	}

	private WorldLevel _GetLevel(int index)
	{
		return _levels.Count == 0 ? null : _levels[System.Math.Max(0, System.Math.Min(index, _levels.Count - 1))];
	}

	private void _HandleLevelChanged(BaseEvent evt)
	{
		// Completing the final level completes the world.
		if (finalLevelCompleted && ((VarData<int>)evt.data).previousVal < Singleton<SettingsManager>.Instance.finalWorldLevel)
		{
			_Complete();
		}
	}
}
