using UnityEngine;

/// <summary>
/// The game's fixed menus by name: "Stats" lists the kept statistics, "InsufficientCoins" tells
/// the player that the coins run short.
/// </summary>
public class MenuManager : Singleton<MenuManager>
{
	private static readonly string[] _STATS = { "TimePlayed_Total", "Coins", "CoinsSpent" };

	public MenuGroup GetMenuByName(string menuName)
	{
		MenuGroup menuGroup = new MenuGroup(menuName, -1);

		if (menuName == "Stats")
		{
			menuGroup.AddMenuItem(new MenuDivider("STATISTICS", "RedLargeDivider"));
			// Each row is the stat's text and its value, read when the menu is asked for.
			foreach (string varName in _STATS)
			{
				int value = (int)Singleton<VarManager>.Instance.GetVarFloat(varName);
				menuGroup.AddMenuItem(new MenuTextItem(LanguageManager.Gets("STATS_" + varName) + " " + value, "TextItem"));
			}
		}
		else if (menuName == "InsufficientCoins")
		{
			menuGroup.AddMenuItem(new MenuDivider("INSUFFICIENT_COINS", "RedLargeDivider"));
			menuGroup.AddMenuItem(new MenuTextItem(LanguageManager.Gets("INSUFFICIENT_COINSDESCRIPTION"), "TextItem"));
		}
		else
		{
			Debug.LogWarning("MenuManager: no menu named " + menuName);
			return null;
		}

		return menuGroup;
	}
}
