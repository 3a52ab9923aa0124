/*
 * Each test boots the harness, seeds saved variables where needed, and starts a world through
 * _StartRound. That helper records the tutorial and brick events it listens for and keeps the open
 * text bubble's text in _panel. Steps advance through taps on GameWorld, held arrow keys or HUD
 * button clicks, and each wait compares _panel with the localised text for a tutorial id. _panel
 * is static, so it is reset at each start.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorials through the game's own start, driven by taps and the round's keys.
/// </summary>
public class TutorialTests
{
	private static List<string> _StartRound()
	{
		List<string> events = new List<string>();
		foreach (string type in new[] { GameEvent.TUTORIAL_PANEL_OPEN, GameEvent.TUTORIAL_COMPLETE, GameEvent.BRICK_PLACED, GameEvent.BRICK_DROPPED, EffectEvent.TUTORIAL_SHOW_MASTER, EffectEvent.TUTORIAL_HIDE_MASTER }) {
			// Each listener captures its own copy of the type name to record.
			string name = type;
			Singleton<EventManager>.Instance.AddEventListener(name, evt => events.Add(name));
		}
		_panel = null;
		// The opened bubble arrives as the event data, and the label on its Text child gives the
		// shown text.
		Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.OPEN_COMPLETED, evt => _panel = ((TextBubble)evt.data).transform.Find("Text").GetComponent<UILabel>().text);
		Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.CLOSE_COMPLETED, evt => _panel = null);
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.START_WORLD));
		// Starting the world enters the intro state at once, before any frame is run.
		Assert.Equal(StateManager.INTRO, GameHarness.State);
		return events;
	}

	/// <summary>The text of the open text bubble, or null while none is open.</summary>
	private static string _panel;

	private static string _Text(string id)
	{
		return Singleton<LanguageManager>.Instance.GetById(id);
	}

	private static void _TapAndWaitForPanel(string textId)
	{
		Host.Tap("GameWorld");
		// The id is passed as the failure message, so a stalled wait names its step.
		Assert.True(Host.RunUntil(() => _panel == _Text(textId), 5f), textId);
	}

	[Fact]
	public void WithNoSaveStartOnWorld1RunsTheFirstTutorialOnceThenTheRoundGoesOnInGame()
	{
		GameHarness game = new GameHarness().Boot("English", true);
		List<string> events = _StartRound();
		Transform wizard = GameObject.Find("TutorialWizardContainer").transform;

		Assert.NotNull(GameObject.Find("POOF(Clone)"));
		Assert.True(Host.RunUntil(() => _panel == _Text("TUTORIAL_WORLD_1_WELCOME"), 5f));
		Assert.Equal(-5.5f, wizard.position.x, 2);
		// Until the first tap, only the master appearing and the panel opening have been recorded,
		// in that order, and no brick exists; two more seconds leave the intro in place.
		Assert.Equal(new[] { EffectEvent.TUTORIAL_SHOW_MASTER, GameEvent.TUTORIAL_PANEL_OPEN }, events);
		Assert.Null(Singleton<BrickManager>.Instance.currentBrick);
		Host.Run(2f);
		Assert.Equal(StateManager.INTRO, GameHarness.State);

		_TapAndWaitForPanel("TUTORIAL_WORLD_1_DROP");
		Host.Tap("GameWorld");
		Assert.True(Host.RunUntil(() => Singleton<BrickManager>.Instance.currentBrick != null, 5f));
		Assert.Equal(-13f, wizard.position.x, 2);
		// The right arrow is held while the brick falls, until the next panel opens within 20 s.
		Host.KeyDown(KeyCode.RightArrow);
		Assert.True(Host.RunUntil(() => _panel != null, 20f));
		Host.KeyUp(KeyCode.RightArrow);
		Assert.Equal(_Text("TUTORIAL_WORLD_1_HEALTH"), _panel);
		Assert.Contains(GameEvent.BRICK_DROPPED, events);
		Assert.Null(Singleton<BrickManager>.Instance.currentBrick);

		_TapAndWaitForPanel("TUTORIAL_WORLD_1_MAGIC");
		// A tap on the magic panel does not advance it; only tapping the floating power-up does.
		Host.Tap("GameWorld");
		Host.Run(1f);
		Assert.Equal(_Text("TUTORIAL_WORLD_1_MAGIC"), _panel);
		Host.Tap("FLOATING_POWERUP(Clone)");
		Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.GAME, 10f));
		// Unity's == reports the destroyed wizard container as null.
		Assert.True(wizard == null);
		Assert.Equal(2, events.FindAll(e => e == EffectEvent.TUTORIAL_HIDE_MASTER).Count);
		Assert.Contains(GameEvent.TUTORIAL_COMPLETE, events);
		Assert.Equal(Singleton<SettingsManager>.Instance.startHealth, GameHarness.Vars.GetVar<int>("Health"));
		Assert.Null(Object.FindObjectOfType(typeof(TutorialStep)));
		Assert.True(Host.RunUntil(() => Singleton<BrickManager>.Instance.currentBrick != null, 1f));

		// Booting the same harness again and starting the world runs no tutorial: none of the
		// listened events fire in two seconds, and a brick is already present.
		game.Boot("English", true);
		events = _StartRound();
		Host.Run(2f);
		Assert.False(Singleton<TutorialsManager>.Instance.hasActiveTutorial);
		Assert.Empty(events);
		Assert.NotNull(Singleton<BrickManager>.Instance.currentBrick);
	}

	[Fact]
	public void OnWorld2TheUndoAndZapperStepsGoOnOnlyWhenTheirButtonsAreUsed()
	{
		new GameHarness().Boot("English", true);
		// These values mark world 1's tutorial done, set WORLD_2 to 1 with its unlock shown and
		// select it, so the start plays world 2's tutorial.
		GameHarness.Vars.SetVar<bool>("TUTORIAL_WORLD_1", true);
		GameHarness.Vars.SetVar<int>("WORLD_2", 1);
		GameHarness.Vars.SetVar<bool>("WORLD_2UnlockShown", true);
		GameHarness.Vars.SetVar<string>("SelectedWorld", "WORLD_2");
		List<string> events = _StartRound();

		Assert.True(Host.RunUntil(() => _panel == _Text("TUTORIAL_WORLD_2_WELCOME"), 5f));
		_TapAndWaitForPanel("TUTORIAL_WORLD_2_STACK");
		Host.Tap("GameWorld");
		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 20f));
		Host.KeyDown(KeyCode.RightArrow);
		Assert.True(Host.RunUntil(() => _panel == _Text("TUTORIAL_WORLD_2_UNDO"), 20f));
		Host.KeyUp(KeyCode.RightArrow);
		// As with the magic step, a tap leaves the undo panel open; only the undo button click
		// advances it, and that click empties the tower.
		Host.Tap("GameWorld");
		Host.Run(1f);
		Assert.Equal(_Text("TUTORIAL_WORLD_2_UNDO"), _panel);

		Host.Click("GUI/GuiCamera/Hud/BoostButtonsPanel/BoostButtons/UndoButton");
		Assert.True(Host.RunUntil(() => _panel == _Text("TUTORIAL_WORLD_2_ZAPPER"), 5f));
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("BricksInTower"));
		Assert.True(Host.RunUntil(() => GameObject.Find("BoostButtonsLeft/EnemyZapperButton/Button") != null, 2f));
		Host.Click("GUI/GuiCamera/Hud/BoostButtonsPanel/BoostButtonsLeft/EnemyZapperButton");
		Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.GAME, 10f));
		Assert.Contains(GameEvent.TUTORIAL_COMPLETE, events);
	}

	[Fact]
	public void TheEndlessOnePlaysWhenWorld6sUnlockIsShownAndTheFinalOneWhenAllWorldsAreComplete()
	{
		GameHarness game = new GameHarness().Boot();
		// Variables are seeded after a first boot and take effect on the second. World 6 at 1
		// leads to the endless tutorial, and every world at finalWorldLevel with its unlock shown
		// leads to the final one.
		GameHarness.Vars.SetVar<bool>("TUTORIAL_ENDLESS", false);
		GameHarness.Vars.SetVar<int>("WORLD_6", 1);
		game.Boot("English", true);
		Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.INTRO, 10f));
		Assert.Equal("TUTORIAL_ENDLESS", Singleton<TutorialsManager>.Instance.currentTutorial.id);

		game = new GameHarness().Boot();
		GameHarness.Vars.SetVar<bool>("TUTORIAL_GAME_COMPLETED", false);
		foreach (World world in Singleton<WorldManager>.Instance.worlds) {
			GameHarness.Vars.SetVar<int>(world.id, Singleton<SettingsManager>.Instance.finalWorldLevel);
			GameHarness.Vars.SetVar<bool>(world.id + "UnlockShown", true);
		}
		game.Boot("English", true);
		Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.INTRO, 10f));
		Assert.Equal("TUTORIAL_GAME_COMPLETED", Singleton<TutorialsManager>.Instance.currentTutorial.id);
	}
}
