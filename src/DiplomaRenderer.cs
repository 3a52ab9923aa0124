using UnityEngine;

/// <summary>
/// Shows a world's diploma: one star for each level passed (the Star children under "Stars", in
/// order) and the seal once the world's final level is completed.
/// </summary>
public class DiplomaRenderer : MenuItemRenderer
{
	private GameObject _seal;
	private Star[] _stars;

	protected override void _Init()
	{
		_seal = WBTools.FindChildByName(gameObject, "Seal");
		_stars = gameObject.GetComponentsInChildren<Star>(true);
	}

	public override void SetData(DataItem menuItem)
	{
		base.SetData(menuItem);

		int level = Singleton<VarManager>.Instance.GetVar<int>(((DiplomaItem)menuItem).worldId);
		for (int i = 0; i < _stars.Length; i++)
		{
			_stars[i].locked = i >= level - 1;
		}
		_seal.SetActive(level >= Singleton<SettingsManager>.Instance.finalWorldLevel);
		if (sealVisible)
		{
			Singleton<EventManager>.Instance.DispatchEvent(new EffectEvent(EffectEvent.SHOW_DIPLOMA));
		}
	}

	public bool sealVisible
	{
		get { return _seal != null && _seal.activeSelf; }
	}
}
