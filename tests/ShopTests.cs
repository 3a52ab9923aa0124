/*
 * Each test boots a fresh GameHarness, sets the coin balance and opens the shop, then clicks rows
 * of the shop table by their scene path and checks the saved variables and popups.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	private const string _TABLE = "GUI/GuiCamera/Popups/Shop/SubMenuWithScrollbar/ListPanel/Table/";

	private static void _OpenShop(int coins)
	{
		// The balance is set before the menu's shop button is clicked.
		GameHarness.Vars.SetVar<int>("Coins", coins);
		GameHarness.Run(1.5f);
		Host.Click("GUI/GuiCamera/Menu/ShopButton");
		GameHarness.Run(0.5f);
	}

	[Fact]
	public void BuyingAnOutfitTakesItsPriceAndSelectingItDressesTheWizardKeptAfterQuitAndRestart()
	{
		GameHarness game = new GameHarness().Boot();
		_OpenShop(3000);

		Host.Click(_TABLE + "OUTFIT_ROYAL/Button");
		// The first click buys without selecting: 3000 - 2500 leaves 500, CoinsSpent reads 2500
		// and the apprentice outfit stays selected.
		Assert.Equal(500, GameHarness.Vars.GetVar<int>("Coins"));
		Assert.Equal(2500, GameHarness.Vars.GetVar<int>("CoinsSpent"));
		Assert.Equal("OUTFIT_APPRENTICE", GameHarness.Vars.GetVar<string>("SelectedOutfit"));

		// A second click on an owned outfit selects it, which swaps the wizard's Outfit animation
		// library and relabels the row.
		Host.Click(_TABLE + "OUTFIT_ROYAL/Button");
		GameHarness.Run(0.1f);
		Assert.Equal("OUTFIT_ROYAL", GameHarness.Vars.GetVar<string>("SelectedOutfit"));
		Assert.StartsWith("OUTFIT_ROYAL_ANIMATION", WBTools.FindChildByName(((CharacterWardrobe)Object.FindObjectOfType(typeof(CharacterWardrobe))).gameObject, "Outfit").GetComponent<tk2dSpriteAnimator>().Library.name);
		Assert.Contains("OUTFIT_ROYAL/Button/Price: Selected", Host.Look());

		// Rebooting the same harness after quitting shows that both ownership and selection were
		// saved.
		Host.Quit();
		game.Boot();
		Assert.True(GameHarness.Vars.GetVar<bool>("OUTFIT_ROYAL"));
		Assert.Equal("OUTFIT_ROYAL", GameHarness.Vars.GetVar<string>("SelectedOutfit"));
	}

	[Fact]
	public void TooFewCoinsOpenInsufficientCoinsWhichTheBackKeyClosesLeavingTheShop()
	{
		new GameHarness().Boot();
		_OpenShop(100);

		Host.Click(_TABLE + "HAT_CROWN/Button");
		GameHarness.Run(0.5f);
		Assert.False(GameHarness.Vars.GetVar<bool>("HAT_CROWN"));
		Assert.NotNull(GameObject.Find("GUI/GuiCamera/Popups/InsufficientCoins"));

		// Escape closes only the InsufficientCoins popup, and the shop stays open.
		Host.KeyDown(KeyCode.Escape);
		Host.KeyUp(KeyCode.Escape);
		GameHarness.Run(0.2f);
		Assert.Null(GameObject.Find("GUI/GuiCamera/Popups/InsufficientCoins"));
		Assert.NotNull(GameObject.Find("GUI/GuiCamera/Popups/Shop"));
	}

	[Fact]
	public void AConsumableCountsUpToItsLimitAndAMissionSkipFinishesItsMission()
	{
		new GameHarness().Boot();
		_OpenShop(20000);

		for (int i = 0; i < 3; i++)
		{
			Host.Click(_TABLE + "UpgradableHealth/Button");
		}
		// Three purchases from 20000 leave 16000, and the mission skip then costs 5000, leaving
		// 11000.
		Assert.Equal(3, GameHarness.Vars.GetVar<int>("UpgradableHealth"));
		Assert.Equal(16000, GameHarness.Vars.GetVar<int>("Coins"));

		Mission mission = Singleton<MissionManager>.Instance.GetMissionByVarName("WORLD_1ActiveMission1");
		Host.Click(_TABLE + "WORLD_1ActiveMission1/Button");
		Assert.True(mission.isCompleted);
		Assert.Equal(11000, GameHarness.Vars.GetVar<int>("Coins"));

		// A completed mission's skip is neither sold again nor listed.
		Host.Click(_TABLE + "WORLD_1ActiveMission1/Button");
		Assert.Equal(11000, GameHarness.Vars.GetVar<int>("Coins"));
		Host.KeyDown(KeyCode.Escape);
		Host.KeyUp(KeyCode.Escape);
		// After the shop is closed with Escape and opened again, the completed mission's row is
		// absent.
		_OpenShop(11000);
		Assert.Null(GameObject.Find(_TABLE + "WORLD_1ActiveMission1"));
	}
}
