/*
 * Leveled upgrade whose price comes from costsPerLevel, indexed by the current level stored in the
 * int var upgradeVarName.
 */
using System;

[Serializable]
public class ShopItemUpgrade 
{
	public string upgradeVarName;
	public int[] costsPerLevel;
	
	public ShopItemUpgrade (string upgradeVarNameIn, int[] costsPerLevelIn)
	{
		upgradeVarName = upgradeVarNameIn;
		costsPerLevel = costsPerLevelIn;
	}

	public int costs {
		get {
			int level = Singleton<VarManager>.Instance.GetVar<int>(upgradeVarName);
			// Past the last level, costs returns -1: costs {100, 250} at level 2 give -1.
			if(level < costsPerLevel.Length) {
				return costsPerLevel[level];
			}
			else {
				return -1;
			}
		}
	}
}
