using System.Collections.Generic;

/// <summary>
/// The world levels: each world has its levels up to SettingsManager.finalWorldLevel; completing
/// the last one unlocks the next world.
/// </summary>
public class WizardLevelManager : Singleton<WizardLevelManager>
{
	public void Init()
	{
		List<World> worlds = Singleton<WorldManager>.Instance.worlds;
		int levelCount = Singleton<SettingsManager>.Instance.finalWorldLevel - 1;

		for (int i = 0; i < worlds.Count; i++)
		{
			worlds[i].levels.Clear();
			for (int levelNr = 1; levelNr <= levelCount; levelNr++)
			{
				List<VarTarget> effects = null;
				if (levelNr == levelCount && i + 1 < worlds.Count)
				{
					effects = new List<VarTarget> { new VarTarget(worlds[i + 1].id, 1) };
				}
				worlds[i].levels.Add(new WorldLevel(effects));
			}
		}
	}

	public bool allWorldsCompleted
	{
		get { return Singleton<WorldManager>.Instance.worlds.TrueForAll(world => world.finalLevelCompleted); }
	}
}
