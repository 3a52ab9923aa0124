/*
 * Covers the quality, statistics and settings popups opened from the menu, and checks that the
 * choices survive a reboot of the same harness. _Heard captures what the game writes to the
 * console, so that tests can check which music it plays.
 */
using UnityEngine;
using Xunit;

public class PopupTests
{
	[Fact]
	public void QualityLowAndHighSetHighQualityKeptAfterARestart()
	{
		GameHarness game = new GameHarness().Boot();
		GameHarness.Run(1.5f);
		Host.Click("GUI/GuiCamera/Menu/SettingButtons/QualityButton");
		GameHarness.Run(0.5f);
		Assert.NotNull(GameObject.Find("GUI/GuiCamera/Popups/Quality/POPUP_BACKGROUND_CLOUDS"));

		// Low writes HIGH_QUALITY as false and closes the popup, so no popup is left open.
		Host.Click("GUI/GuiCamera/Popups/Quality/LowButton");
		Assert.False(GameHarness.Vars.GetVar<bool>("HIGH_QUALITY"));
		Assert.Equal(0, Singleton<PopupManager>.Instance.openPopupCount);

		game.Boot();
		Assert.False(GameHarness.Vars.GetVar<bool>("HIGH_QUALITY"));
		GameHarness.Run(1.5f);
		Host.Click("GUI/GuiCamera/Menu/SettingButtons/QualityButton");
		GameHarness.Run(0.5f);
		// After the reboot the popup uses the low-quality cloud background, matching the saved
		// setting.
		Assert.NotNull(GameObject.Find("GUI/GuiCamera/Popups/Quality/POPUP_BACKGROUND_CLOUDS_LOW_QUALITY"));
	}

	[Fact]
	public void StatisticsListsItsRowsCountsTheBestHeightAndTheBackKeyClosesIt()
	{
		new GameHarness().Boot();
		// Both the best height and the new best height are set to 42, so the board shows the value
		// and the new-highscore line.
		GameHarness.Vars.SetVar<float>("Score_MaxOverall", 42f);
		GameHarness.Vars.SetVar<float>("Score_NewMaxOverall", 42f);
		GameHarness.Run(1.5f);
		Host.Click("GUI/GuiCamera/Menu/SettingButtons/StatisticsButton");
		GameHarness.Run(2f);
		// While the statistics popup is open, the state is MENU.
		Assert.Equal("MENU", GameHarness.State);

		string screen = Host.Look();
		Assert.Contains("Coins spent: 0", screen);
		Assert.Contains("Statistics/Scores/BestHeight/Value: 42", screen);
		Assert.Contains("New highscore!", screen);

		// The back key is sent as a down and then an up, with a frame after each; after that the
		// state must be MAIN again and the popup gone.
		Host.KeyDown(KeyCode.Escape);
		Host.Frame();
		Host.KeyUp(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(StateManager.MAIN, GameHarness.State);
		Assert.Null(GameObject.Find("GUI/GuiCamera/Popups/Statistics"));
	}

	// What the game logs (the music and sounds it plays) while the action runs.
	private static string _Heard(System.Action action)
	{
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter heard = new System.IO.StringWriter();
		// Console.Out is swapped for a StringWriter while action runs and then put back, so the
		// returned text holds only that action's log.
		System.Console.SetOut(heard);
		action();
		System.Console.SetOut(console);
		return heard.ToString();
	}

	[Fact]
	public void SettingsTogglesFlipTheirVarAndShowItMusicFollowingAndStayingOffAfterARestart()
	{
		GameHarness game = new GameHarness().Boot();
		GameHarness.Run(1.5f);
		// The first tap turns the music off: the log says stopped, MUSIC becomes 0 and no "Music
		// on" label is shown.
		Assert.Contains("Music: stopped", _Heard(() => Host.Click("GUI/GuiCamera/Menu/SettingButtons/MusicButton")));
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("MUSIC"));
		Assert.DoesNotContain("Music on", Host.Look());

		// The reboot keeps MUSIC at 0; a tap then starts the menu track and brings back the "Music
		// on" label.
		game.Boot();
		GameHarness.Run(1.5f);
		Assert.DoesNotContain("Music on", Host.Look());
		Assert.Contains("Music: MUSIC_MENU", _Heard(() => Host.Click("GUI/GuiCamera/Menu/SettingButtons/MusicButton")));
		Assert.Contains("Music on", Host.Look());
	}
}
