using System.Collections.Generic;

/// <summary>
/// One level of a world, with what completing it unlocks (null when nothing).
/// </summary>
public class WorldLevel
{
	private List<VarTarget> _effects;

	public WorldLevel(List<VarTarget> effects)
	{
		_effects = effects;
	}

	public List<VarTarget> effects
	{
		get { return _effects; }
	}
}
