using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The end of a round: BASK's result, the photo and its share popup, and Next.
/// </summary>
public class BaskTests
{
	/// <summary>
	/// Plays a round until the last health is lost and the game moves on to BASK.
	/// </summary>
	public static void EndRound()
	{
		RoundTests.StartRound();
		Host.KeyDown(KeyCode.RightArrow);
		Assert.True(Host.RunUntil(() => GameHarness.State == "BASK", 60f));
		Host.KeyUp(KeyCode.RightArrow);
	}

	[Fact]
	public void BaskShowsTheCoinsEarnedAndCountsTheHeightUp()
	{
		EndRound();
		GameHarness.Vars.SetVar<float>("Score_MaxInGame", 42f);
		UILabel height = GameObject.Find("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/TowerHeightLabel").GetComponent<UILabel>();

		Assert.Equal("You've earned " + GameHarness.Vars.GetVar<int>("CoinsEarned"), GameObject.Find("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/CoinsEarnedLabel").GetComponent<UILabel>().text);
		Assert.Equal("0m!", height.text);
		Host.Run(1.6f);
		Assert.NotEqual("0m!", height.text);
		Host.Run(1f);
		Assert.Equal("42m!", height.text);
	}
}
