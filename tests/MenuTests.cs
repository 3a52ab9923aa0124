/*
 * Exercises the main menu: choosing a world by button and by swipe, the World 2 unlock effect once
 * World 1 is finished, and how often the rating prompt appears. Active is the shared check, and it
 * treats a missing object as inactive.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// GameObject.Find returns only active objects; activeInHierarchy also covers parents, so both
	/// missing and hidden give false.
	/// </summary>
	static bool Active(string path)
	{
		GameObject go = GameObject.Find(path);
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void MainShowsWorld1UnlockedNavigatesWorldsAndStartsAnUnlockedWorld()
	{
		new GameHarness().Boot();
		GameHarness.Run(1.5f);
		Assert.Equal("WORLD_1", Singleton<WorldManager>.Instance.currentWorld.id);
		Assert.True(Active("GUI/GuiCamera/Menu/StartButton"));
		Assert.False(Active("GameWorld/WorldFloor/WORLD_1/Lock"));
		Assert.True(Active("GameWorld/WorldFloor/WORLD_2/Lock/Body"));
		// The score board label follows the var after boot and shows whole meters, so 12 becomes
		// "12m".
		GameHarness.Vars.SetVar<float>("WORLD_1Score_MaxOverall", 12f);
		Assert.Contains("WorldScoreBoard(Clone)/HeightLabel: 12m", Host.Look());

		Host.Click("GUI/GuiCamera/Menu/WorldNavigation/NextButton");
		GameHarness.Run(1f);
		Assert.Equal("WORLD_2", GameHarness.Vars.GetVar<string>("SelectedWorld"));
		Assert.False(Active("GUI/GuiCamera/Menu/StartButton"));
		// One step to World 2 slides the floor to x = -20, compared to three decimals, and the
		// second pagination dot turns on instead of the first.
		Assert.Equal(-20f, GameObject.Find("GameWorld/WorldFloor").transform.localPosition.x, 3);
		Transform pagination = GameObject.Find("GUI/GuiCamera/Menu/Pagination").transform;
		Assert.True(pagination.GetChild(1).gameObject.activeSelf && !pagination.GetChild(0).gameObject.activeSelf);

		Host.Swipe(FingerGestures.SwipeDirection.Right);
		GameHarness.Run(1f);
		Assert.Equal("WORLD_1", GameHarness.Vars.GetVar<string>("SelectedWorld"));
		Host.Click("GUI/GuiCamera/Menu/StartButton");
		// Start on an unlocked world moves the state to INTRO at once, with no frame run.
		Assert.Equal(StateManager.INTRO, GameHarness.State);
	}

	[Fact]
	public void AWorldUnlockPlaysWhenTheMenuReachesItThenTheButtonsComeBack()
	{
		GameHarness game = new GameHarness().Boot();
		// World 1 on its final level unlocks World 2 at level 1; the unlock effect only plays
		// after the reboot, when the menu reaches World 2.
		GameHarness.Vars.SetVar<int>("WORLD_1", Singleton<SettingsManager>.Instance.finalWorldLevel);
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("WORLD_2"));
		game.Boot();
		int worldUnlockedEffects = 0;
		// The listener is added after the second boot, so only effects from this start are
		// counted.
		Singleton<EventManager>.Instance.AddEventListener(EffectEvent.WORLD_UNLOCKED, evt => worldUnlockedEffects++);

		GameHarness.Run(0.5f);
		Assert.Equal("WORLD_2", Singleton<WorldManager>.Instance.currentWorld.id);
		Assert.False(Active("GUI/GuiCamera/Menu/StartButton"));
		Assert.False(Active("GUI/GuiCamera/Menu/WorldNavigation/PrevButton"));

		// Until unlockShown turns true, Start and the back button stay hidden; then exactly one
		// WORLD_UNLOCKED effect must have fired.
		Assert.True(Host.RunUntil(() => Singleton<WorldManager>.Instance.currentWorld.unlockShown, 5f));
		GameHarness.Run(1f);
		Assert.Equal(1, worldUnlockedEffects);
		Assert.False(Active("GameWorld/WorldFloor/WORLD_2/Lock/Body"));
		Assert.True(Active("GUI/GuiCamera/Menu/StartButton"));
		Assert.True(Active("GUI/GuiCamera/Menu/WorldNavigation/PrevButton"));
	}

	[Fact]
	public void TheRatingPromptComesAtMostOnceADayAndNeverAfterDontAskAgain()
	{
		new GameHarness().Boot();
		GameHarness.Run(0.5f);
		// Prompts from the boot are cleared so that only the ones caused below are counted.
		EtceteraAndroid.reviewsAsked.Clear();
		GameHarness.Vars.SetVar<int>("WORLD_2", 1);
		GameHarness.Vars.SetVar<bool>("WORLD_2UnlockShown", true);

		// Going from MISSION_UPDATE to MAIN is what triggers the prompt here; a second pass on the
		// same day must not ask again.
		Singleton<StateManager>.Instance.ChangeState("MISSION_UPDATE", null);
		Singleton<StateManager>.Instance.ChangeState(StateManager.MAIN, null);
		Assert.Single(EtceteraAndroid.reviewsAsked);
		Singleton<StateManager>.Instance.ChangeState("MISSION_UPDATE", null);
		Singleton<StateManager>.Instance.ChangeState(StateManager.MAIN, null);
		Assert.Single(EtceteraAndroid.reviewsAsked);

		EtceteraAndroidManager.AnswerReview(EtceteraAndroidManager.ReviewAnswer.DontAskAgain);
		// Setting the request time to 0 makes the last ask look long past, yet DontAskAgain still
		// keeps the prompt away.
		GameHarness.Vars.SetVar<int>("TIME_OF_RATE_REQUEST", 0);
		Singleton<StateManager>.Instance.ChangeState("MISSION_UPDATE", null);
		Singleton<StateManager>.Instance.ChangeState(StateManager.MAIN, null);
		Assert.Single(EtceteraAndroid.reviewsAsked);
	}
}
