using System.Collections.Generic;

/// <summary>
/// One level of a world; completing it applies its effects (null when it has none).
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
