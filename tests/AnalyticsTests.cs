/*
 * Checks that game events reach the analytics back ends. These are GameAnalytics' sent strings,
 * GoogleAnalyticsV3's session and screens, and any IAnalyticsManager added with AddImplementation.
 * Tests register events with parsers on AnalyticsManager, dispatch GameEvent or ShopEvent through
 * EventManager, and compare what each back end received. GameAnalytics.sent is cleared after
 * setup, so only the events the test causes are compared.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	/// <summary>
	/// Keeps every event handed to it, in arrival order, so a test can index the events each
	/// dispatch produced.
	/// </summary>
	class RecordingAnalytics : IAnalyticsManager
	{
		public List<AnalyticsEvent> events = new List<AnalyticsEvent>();
		public void LogEvent(AnalyticsEvent analyticsEvent) { events.Add(analyticsEvent); }
	}

	static void Dispatch(BaseEvent evt) { Singleton<EventManager>.Instance.DispatchEvent(evt); }

	[Fact]
	public void SessionStartsAndARoundSendsTheRegisteredEventsWithTheirParameters()
	{
		RoundTests.StartRound();
		GoogleAnalyticsV3 google = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
		Assert.True(google.sessionStarted);
		Assert.Equal(new[] { "Init" }, google.screens);
		// Cleared after the session start so that only the round's strings are searched. Those
		// strings are keyed by world id and level joined with an underscore, e.g. "WORLD_1_3".
		GameAnalytics.sent.Clear();

		Host.KeyDown(KeyCode.RightArrow);
		// Holding the right arrow pushes bricks off until BASK is reached, within 60 s.
		Assert.True(Host.RunUntil(() => GameHarness.State == "BASK", 60f));

		World world = Singleton<WorldManager>.Instance.currentWorld;
		string level = world.id + "_" + world.level;
		Assert.Contains("design Game:WorldProgress:Started:" + level, GameAnalytics.sent);
		Assert.Contains("design Game:WorldProgress:GamesPlayed 1", GameAnalytics.sent);
		Assert.Contains("design Game:Tower:UndosUsed:" + level + " 0", GameAnalytics.sent);
	}

	[Fact]
	public void IgnoredParametersAndEventsReachOtherImplementationsButNotGameAnalytics()
	{
		new GameHarness().Boot();
		RecordingAnalytics other = new RecordingAnalytics();
		Singleton<AnalyticsManager>.Instance.AddImplementation(other);
		// TimeRange is read from the event data with an empty default.
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent("TEST_EVENT", "Test", new IAnalyticsEventParser[] { new AnalyticsEventDataParser("TimeRange", string.Empty, false) });
		GameAnalytics.sent.Clear();

		Dispatch(new GameEvent("TEST_EVENT", "10-20"));
		Dispatch(new ShopEvent(ShopEvent.PURCHASE, "Coins", "100", "HAT_1"));

		// GameAnalytics gets only the bare "design Test", while the recording implementation gets
		// "10-20" under TimeRange. The ShopEvent is left out of GameAnalytics but reaches the
		// other back end as a Business event named Market:Purchase:HAT_1.
		Assert.Equal(new[] { "design Test" }, GameAnalytics.sent);
		Assert.Equal("10-20", other.events[0].parameters["TimeRange"]);
		Assert.Equal("Market:Purchase:HAT_1", other.events[1].name);
		Assert.Equal("Business", other.events[1].type);
	}

	[Fact]
	public void AValueSetDropsEventsWhoseValueIsNotInIt()
	{
		new GameHarness().Boot();
		RecordingAnalytics other = new RecordingAnalytics();
		Singleton<AnalyticsManager>.Instance.AddImplementation(other);
		// The data parser copies the event's value into "Value", then the value set holding only
		// "1" filters it. The event carrying 2 is dropped, and the int 1 is stored as the string
		// "1".
		Singleton<AnalyticsManager>.Instance.RegisterAnalyticsEvent("TEST_SET", "Set", new IAnalyticsEventParser[] {
			new AnalyticsEventDataParser("Value", string.Empty, false),
			new AnalyticsParameterValueSetParser("Value", new string[] { "1" }, false, false) });

		Dispatch(new GameEvent("TEST_SET", 1));
		Dispatch(new GameEvent("TEST_SET", 2));

		Assert.Single(other.events);
		Assert.Equal("1", other.events[0].parameters["Value"]);
	}

	[Fact]
	public void TheShopsFirstOpeningSendsTheMarketEventWithTheGamesPlayedAndALaterOpeningSendsItAsNotTheFirst()
	{
		new GameHarness().Boot();
		// Runs 1.5 s before the first click on the shop button.
		GameHarness.Run(1.5f);
		GameAnalytics.sent.Clear();

		Host.Click("GUI/GuiCamera/Menu/ShopButton");
		GameHarness.Run(0.5f);
		// Escape is pressed and released to close the shop. Its path is then asserted gone before
		// the second opening.
		Host.KeyDown(KeyCode.Escape);
		Host.KeyUp(KeyCode.Escape);
		GameHarness.Run(0.5f);
		Assert.Null(GameObject.Find("GUI/GuiCamera/Popups/Shop"));
		Host.Click("GUI/GuiCamera/Menu/ShopButton");
		GameHarness.Run(0.5f);

		Assert.NotNull(GameObject.Find("GUI/GuiCamera/Popups/Shop"));
		// The first opening sends FirstTime:True plus GamesPlayed 0. The second sends only
		// FirstTime:False.
		Assert.Equal(new[] { "design Market:Shop:FirstTime:True", "design Market:Shop:FirstTime:GamesPlayed 0", "design Market:Shop:FirstTime:False" }, GameAnalytics.sent.FindAll(e => e.Contains("Market:")));
	}
}
