using System.Collections.Generic;

/// <summary>
/// A world of the menu. Its level is the saved int var named by its id: 0 while locked, then
/// 1, 2, ... while its levels are played; at SettingsManager.finalWorldLevel its final level is
/// completed. Completing a level applies that level's effects. Whether the unlock was shown is
/// the saved var "&lt;id&gt;UnlockShown".
/// </summary>
public class World : Objective
{
	private string _id;
	private List<WorldLevel> _levels = new List<WorldLevel>();

	public World(string id, bool unlockedAtStart)
	{
		_id = id;

		VarManager vars = Singleton<VarManager>.Instance;
		vars.RegisterVar(new VarData<int>(_id, unlockedAtStart ? 1 : 0));
		vars.RegisterVar(new VarData<bool>(_id + "UnlockShown", unlockedAtStart));
		vars.RegisterVar(new VarData<float>(_id + "Score_MaxOverall", 0f));
		foreach (string varName in new string[] { _id, _id + "UnlockShown", _id + "Score_MaxOverall" })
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

	public int level
	{
		get { return Singleton<VarManager>.Instance.GetVar<int>(_id); }
	}

	public bool unlocked
	{
		get { return level >= 1; }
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
		get { return level >= Singleton<SettingsManager>.Instance.finalWorldLevel; }
	}

	/// <summary>
	/// The level being played (the last one once all are completed; the first while locked).
	/// </summary>
	public WorldLevel currentLevel
	{
		get { return _GetLevel(level); }
	}

	/// <summary>
	/// The level completed last (the first while none is).
	/// </summary>
	public WorldLevel previousLevel
	{
		get { return _GetLevel(level - 1); }
	}

	private WorldLevel _GetLevel(int levelNr)
	{
		if (_levels.Count == 0)
		{
			return null;
		}
		return _levels[System.Math.Max(0, System.Math.Min(levelNr, _levels.Count) - 1)];
	}

	private void _HandleLevelChanged(BaseEvent evt)
	{
		VarData<int> varData = (VarData<int>)evt.data;
		// Each level passed applies its effects; passing the final level completes the world.
		for (int levelNr = System.Math.Max(varData.previousVal, 1); levelNr < varData.val && levelNr <= _levels.Count; levelNr++)
		{
			if (_levels[levelNr - 1].effects != null)
			{
				foreach (VarTarget effect in _levels[levelNr - 1].effects)
				{
					effect.Apply();
				}
			}
		}

		// A world just unlocked has its unlock still to show; setting the var also rebuilds its list.
		if (unlocked && varData.previousVal < 1)
		{
			unlockShown = false;
		}

		if (finalLevelCompleted && varData.previousVal < Singleton<SettingsManager>.Instance.finalWorldLevel)
		{
			_Complete();
		}
	}
}
