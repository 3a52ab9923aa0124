using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The palettes by tower level, in the order they were added. A level past the last uses the last
/// palette; a colour a palette lacks (SUNRAYS in LEVEL_LOOP) is fully transparent, so it fades out.
/// Announces COLOR_CHANGE with the level whenever TowerLevel changes.
/// </summary>
public class ColorManager : Singleton<ColorManager>
{
	private List<ColorLevel> _colorLevels = new List<ColorLevel>();

	void Start()
	{
		Singleton<EventManager>.Instance.AddEventListener("TowerLevel", _HandleTowerLevelChange);
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("TowerLevel", _HandleTowerLevelChange);
		}
	}

	public void AddColorLevel(ColorLevel colorLevel)
	{
		_colorLevels.Add(colorLevel);
	}

	public Color GetColorForLevel(int level, string colorName)
	{
		Color color;
		if (_colorLevels.Count > 0 && _colorLevels[Mathf.Clamp(level, 0, _colorLevels.Count - 1)].TryGetColor(colorName, out color)) {
			return color;
		}
		return new Color(0f, 0f, 0f, 0f);
	}

	private void _HandleTowerLevelChange(BaseEvent evt)
	{
		VarData<int> towerLevel = (VarData<int>)evt.data;
		if (towerLevel.val != towerLevel.previousVal) {
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.COLOR_CHANGE, towerLevel.val));
		}
	}
}
