/*
 * Checks that the HUD mana meter follows the Mana var, and that its depleted background shows for
 * a while once mana hits 0 and again when undo is tapped without mana. Adding 3 mana brings the
 * level back to 0.
 */
using UnityEngine;
using Xunit;

public class ManaMeterTests
{
	[Fact]
	public void TheMeterFollowsTheManaAndBlinksOnceItIsEmptyAndOnAnUndoWithoutMana()
	{
		RoundTests.StartRound();
		Transform level = GameObject.Find("GUI/GuiCamera/Hud/ManaMeter/ManaMask/ManaLevel").transform;
		string depleted = "GUI/GuiCamera/Hud/ManaMeter/BackgroundDepleted";

		GameHarness.Vars.SetVar<int>("Mana", 0);
		GameHarness.Run(1f);
		Assert.Equal(-135f, level.localPosition.y, 1);
		Assert.NotNull(GameObject.Find(depleted));
		GameHarness.Run(1.5f);
		Assert.Null(GameObject.Find(depleted));

		GameHarness.Click("GUI/GuiCamera/Hud/BoostButtonsPanel/BoostButtons/UndoButton");
		Assert.NotNull(GameObject.Find(depleted));

		GameHarness.Vars.AddToVar<int>("Mana", 3);
		GameHarness.Run(2f);
		Assert.Equal(0f, level.localPosition.y, 1);
	}
}
