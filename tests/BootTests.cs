using Xunit;

public class BootTests
{
	[Fact]
	public void PreloaderFillsTheBarAndTheGameReachesMainKeepingSavedVars()
	{
		GameHarness game = new GameHarness().Boot();

		Assert.Equal(500, game.maxFillWidth);
		Assert.Equal(StateManager.MAIN, GameHarness.State);
		Assert.Empty(UnityEngine.Host.Errors);
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("Coins"));

		GameHarness.Vars.SetVar<int>("Coins", 42);
		game.Boot();

		Assert.Equal(StateManager.MAIN, GameHarness.State);
		Assert.Equal(42, GameHarness.Vars.GetVar<int>("Coins"));
	}
}
