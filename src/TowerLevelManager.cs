using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The heights at which the tower reaches a new level (checkpoint). Past the last listed height
/// the levels carry on at the last interval.
/// </summary>
public class TowerLevelManager : Singleton<TowerLevelManager>
{
	public int[] levelHeights = new int[] { 10, 20, 30, 40, 50, 60, 70 };

	public List<int> GetTowerLevelHeights(int count)
	{
		List<int> heights = new List<int>();
		for (int i = 0; i < count; i++) {
			heights.Add(_GetHeight(i));
		}
		return heights;
	}

	/// <summary>
	/// Level 0 is below the first height; each height reached adds one level.
	/// </summary>
	public int GetTowerLevel(float height)
	{
		int level = 0;
		while (height >= _GetHeight(level)) {
			level++;
		}
		return level;
	}

	private int _GetHeight(int index)
	{
		int last = levelHeights.Length - 1;
		if (index <= last) return levelHeights[index];
		int step = last > 0 ? levelHeights[last] - levelHeights[last - 1] : levelHeights[last];
		return levelHeights[last] + (index - last) * Mathf.Max(1, step);
	}
}
