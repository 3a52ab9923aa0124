using UnityEngine;

/// <summary>
/// The game's fixed menus by name: "Stats" lists the kept statistics, "InsufficientCoins" tells
/// the player that the coins run short, "Shop" lists what coins can buy.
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
		else if (menuName == "Shop")
		{
			// Wardrobe and staffs, power-up upgrades that count up to their limit, and a paid skip
			// for each mission of the current world.
			menuGroup.AddMenuItem(new MenuDivider("SHOP", "RedLargeDivider"));
			foreach (SelectableShopItem item in Singleton<WardrobeManager>.Instance.items)
			{
				menuGroup.AddMenuItem(item);
			}
			foreach (Staff staff in Singleton<StaffManager>.Instance.items)
			{
				menuGroup.AddMenuItem(staff);
			}
			menuGroup.AddMenuItem(new ConsumableShopItem("UpgradableHealth", 2000, 3));
			menuGroup.AddMenuItem(new ConsumableShopItem("UpgradableGoldenBricks", 2000, 3));
			for (int slot = 1; slot <= MissionManager.ACTIVE_MISSION_COUNT; slot++)
			{
				MissionUnlockShopItem missionSkip = new MissionUnlockShopItem(Singleton<WorldManager>.Instance.currentWorld.id + "ActiveMission" + slot);
				if (missionSkip.availableToBuy)
				{
					menuGroup.AddMenuItem(missionSkip);
				}
			}
		}
		else
		{
			Debug.LogWarning("MenuManager: no menu named " + menuName);
			return null;
		}

		return menuGroup;
	}
}
