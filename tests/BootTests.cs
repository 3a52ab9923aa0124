using Xunit;

public class BootTests
{
	[Fact]
	public void PreloaderFillsTheBarAndTheGameReachesMainKeepingSavedVars()
	{
		GameHarness game = new GameHarness().Boot();

		Assert.Equal(500, game.maxFillWidth);
		Assert.Equal(StateManager.MAIN, GameHarness.State);
		// The ad networks report as errors that they have no ad (their stand-ins never have one).
		Assert.Empty(System.Linq.Enumerable.Where(UnityEngine.Host.Errors, e => !e.StartsWith("AdMobAdManager:") && !e.StartsWith("ChartBoostAdManager:")));
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("Coins"));

		GameHarness.Vars.SetVar<int>("Coins", 42);
		game.Boot();

		Assert.Equal(StateManager.MAIN, GameHarness.State);
		Assert.Equal(42, GameHarness.Vars.GetVar<int>("Coins"));
	}
}
