using UnityEngine;
using Xunit;

public class ManaMeterTests
{
	[Fact]
	public void TheMeterFollowsTheManaAndBlinksOnceItIsEmpty()
	{
		RoundTests.StartRound();
		Transform level = GameObject.Find("GUI/GuiCamera/Hud/ManaMeter/ManaMask/ManaLevel").transform;

		GameHarness.Vars.SetVar<int>("Mana", 0);
		GameHarness.Run(1f);
		Assert.Equal(-135f, level.localPosition.y, 1);
		Assert.NotNull(GameObject.Find("GUI/GuiCamera/Hud/ManaMeter/BackgroundDepleted"));

		GameHarness.Vars.AddToVar<int>("Mana", 3);
		GameHarness.Run(2f);
		Assert.Equal(0f, level.localPosition.y, 1);
	}
}
