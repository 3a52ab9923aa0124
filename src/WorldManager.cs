using System.Collections.Generic;

/// <summary>
/// The worlds of the menu in order, WORLD_1 unlocked from the start, and the selected one (the
/// saved var "SelectedWorld", whose event the menu listens to).
/// </summary>
public class WorldManager : Singleton<WorldManager>
{
	private static readonly string[] _WORLD_IDS = { "WORLD_1", "WORLD_2", "WORLD_3", "WORLD_4", "WORLD_5", "WORLD_6" };

	private List<World> _worlds;
	private List<string> _worldNames;

	private void Awake()
	{
		_Init();
	}

	private void _Init()
	{
		if (_worlds != null)
		{
			return;
		}

		_worlds = new List<World>();
		_worldNames = new List<string>(_WORLD_IDS);
		foreach (string worldId in _WORLD_IDS)
		{
			_worlds.Add(new World(worldId, worldId == _WORLD_IDS[0]));
		}

		// The worlds come with their levels (InitContentCommand sets them up again at the start).
		Singleton<WizardLevelManager>.Instance.Init();

		Singleton<VarManager>.Instance.RegisterVar(new VarData<string>("SelectedWorld", _WORLD_IDS[0]));
		Singleton<SaveDataManager>.Instance.RegisterVar("SelectedWorld");
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent("SelectedWorld");
	}

	public List<string> worldNames
	{
		get { _Init(); return _worldNames; }
	}

	public List<World> worlds
	{
		get { _Init(); return _worlds; }
	}

	public int currentWorldIndex
	{
		get { return worldNames.IndexOf(Singleton<VarManager>.Instance.GetVar<string>("SelectedWorld")); }
	}

	public World currentWorld
	{
		get { return _worlds[currentWorldIndex]; }
	}

	public bool hasNextWorld
	{
		get { return currentWorldIndex < _worlds.Count - 1; }
	}

	public bool hasPreviousWorld
	{
		get { return currentWorldIndex > 0; }
	}

	/// <summary>
	/// The first world that is unlocked but whose unlock was not shown yet, else -1.
	/// </summary>
	public int newlyUnlockedWorldIndex
	{
		get { return worlds.FindIndex(world => world.unlocked && !world.unlockShown); }
	}

	public World GetWorldByName(string worldName)
	{
		return worlds.Find(world => world.id == worldName);
	}

	/// <summary>
	/// A world's own menu group; no world has one, so its missions are shown.
	/// </summary>
	public MenuGroup GetMenuGroup(string worldId)
	{
		return null;
	}

	public void SelectNextWorld()
	{
		if (hasNextWorld)
		{
			Singleton<VarManager>.Instance.SetVar<string>("SelectedWorld", _worldNames[currentWorldIndex + 1]);
		}
	}

	public void SelectPrevWorld()
	{
		if (hasPreviousWorld)
		{
			Singleton<VarManager>.Instance.SetVar<string>("SelectedWorld", _worldNames[currentWorldIndex - 1]);
		}
	}
}
