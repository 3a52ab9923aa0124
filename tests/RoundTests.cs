/*
 * Plays rounds through the menu's Start button and checks brick spawning and landing, health, the
 * end of a round, the counters of each round, pause, and the timing of a held move. StartRound and
 * FallingBrick are shared with other test classes. StartRound returns an event list that keeps
 * filling as Host runs frames. FallingBrick reads BrickManager's current brick afresh on each
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A round through the game's own start: bricks spawn, take the input, land or drop, and the round
/// ends through PLACE_ROOF.
/// </summary>
public class RoundTests
{
	/// <summary>
	/// Boots to MAIN and starts a round the way the world's Start button does.
	/// </summary>
	public static List<string> StartRound()
	{
		new GameHarness().Boot();
		List<string> events = new List<string>();
		// Events carrying int data are stored as "name:value" and all others as the bare name, so
		// Contains with the bare name matches only events with no int data.
		foreach (string type in new[] { GameEvent.BRICK_SPAWNED, GameEvent.BRICK_PLACED, GameEvent.BRICK_DROPPED, GameEvent.GAME_OVER, GameEvent.COLOR_CHANGE, ShakeEvent.START_PERMANENT_HEAVY_SHAKE, ShakeEvent.STOP_CURRENT_SHAKE, "NextBrick" }) {
			string name = type;
			Singleton<EventManager>.Instance.AddEventListener(name, evt => events.Add(name + (evt.data is int ? ":" + evt.data : "")));
		}
		// State changes are stored as "state:" plus the state name, so their order can be checked
		// against the other events.
		Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, evt => events.Add("state:" + ((StateEvent)evt).stateName));
		// GameObject.Find returns null while the button is inactive, so this waits up to 2 s; the
		// result is not checked and the click follows anyway.
		Host.RunUntil(() => GameObject.Find("GUI/GuiCamera/Menu/StartButton"), 2f);
		GameHarness.Click("GUI/GuiCamera/Menu/StartButton");
		// The click moves the state to INTRO at once.
		Assert.Equal(StateManager.INTRO, GameHarness.State);
		return events;
	}

	public static Brick FallingBrick { get { return Singleton<BrickManager>.Instance.currentBrick; } }

	[Fact]
	public void FirstBrickLandsOnThePlatformAndTheRoundMovesToGame()
	{
		List<string> events = StartRound();

		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f));

		Assert.Equal(StateManager.GAME, GameHarness.State);
		// A single placed brick raises Height above 0.9.
		Assert.True(GameHarness.Vars.GetVar<float>("Height") > 0.9f);
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("BricksInTower"));
		// One frame after the landing the second brick has spawned, and the preview shows the
		// graphic at the index held in NextBrick.
		Host.Frame();
		Assert.Equal(2, events.FindAll(e => e == GameEvent.BRICK_SPAWNED).Count);
		NextBrickGraphic preview = (NextBrickGraphic)Object.FindObjectOfType(typeof(NextBrickGraphic));
		Assert.True(preview.brickGraphics[GameHarness.Vars.GetVar<int>("NextBrick")].activeSelf);
	}

	[Fact]
	public void BrickPushedPastThePlatformEdgeIsDroppedAndCostsOneHealth()
	{
		List<string> events = StartRound();
		// The key stays down for the rest of the test, so the brick keeps moving right until it
		// falls off the platform.
		Host.KeyDown(KeyCode.RightArrow);

		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_DROPPED), 15f));

		Assert.DoesNotContain(GameEvent.BRICK_PLACED, events);
		// A single drop leaves health at startHealth - 1, and the round stays in GAME.
		Assert.Equal(Singleton<SettingsManager>.Instance.startHealth - 1, GameHarness.Vars.GetVar<int>("Health"));
		Assert.Equal(StateManager.GAME, GameHarness.State);
	}

	[Fact]
	public void LastHealthLostEndsTheRoundOnceThroughPlaceRoofToBask()
	{
		List<string> events = StartRound();
		// With right held, bricks keep dropping until health runs out and the state reaches BASK.
		Host.KeyDown(KeyCode.RightArrow);

		Assert.True(Host.RunUntil(() => GameHarness.State == "BASK", 60f));

		Assert.Single(events, GameEvent.GAME_OVER);
		Assert.Contains("state:PLACE_ROOF", events);
		// The required order is GAME_OVER, then the heavy shake starts, then it stops, then BASK;
		// a missing shake gives IndexOf -1, which fails these comparisons.
		int shake = events.IndexOf(ShakeEvent.START_PERMANENT_HEAVY_SHAKE);
		Assert.True(events.IndexOf(GameEvent.GAME_OVER) < shake);
		Assert.True(shake < events.IndexOf(ShakeEvent.STOP_CURRENT_SHAKE));
		Assert.True(events.IndexOf(ShakeEvent.STOP_CURRENT_SHAKE) < events.IndexOf("state:BASK"));
		Assert.DoesNotContain(Host.Errors, e => e.Contains("Exception"));
	}

	[Fact]
	public void ASecondRoundCountsItsOwnTimeAndUndosAndStartsWithFullMana()
	{
		List<string> events = StartRound();
		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f));
		// Undo is used in the first round so that the reset of UndoUsed in the second round can be
		// seen.
		GameHarness.Click("GUI/GuiCamera/Hud/BoostButtonsPanel/BoostButtons/UndoButton");
		BaskTests.LoseRound();
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("UndoUsed"));
		Host.Run(2.5f);
		GameHarness.Click("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/NextButton");
		Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.MAIN, 2f));

		GameHarness.Click("GUI/GuiCamera/Menu/StartButton");
		Host.Frame();

		// After one frame of the second round, TimePlayed is under 0.1 s, the undo and mana
		// counters are 0 and Mana is back at startMana.
		Assert.True(GameHarness.Vars.GetVar<float>("TimePlayed") < 0.1f);
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("UndoUsed"));
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("ManaUsed"));
		Assert.Equal(Singleton<SettingsManager>.Instance.startMana, GameHarness.Vars.GetVar<int>("Mana"));
	}

	[Fact]
	public void PauseButtonStopsTheFallingBrickUntilResumed()
	{
		List<string> events = StartRound();
		// After the first landing, FallingBrick is the second brick, and the 0.5 s run lets it
		// fall for a while before the pause.
		Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f);
		Host.Run(0.5f);
		float y = FallingBrick.transform.position.y;

		GameHarness.Click("GUI/GuiCamera/Controls/PauseButton");
		Host.Run(1f);
		// While paused the brick keeps exactly the same y for a whole second; the resume button is
		// found by its path under the popup's object.
		Assert.Equal(y, FallingBrick.transform.position.y);
		Assert.Contains("Pause/Table/RedLargeDivider/Label: World 1", Host.Look());

		Pause popup = (Pause)Object.FindObjectOfType(typeof(Pause));
		GameHarness.Click(Host.PathOf(popup.gameObject) + "/ResumeButton");
		Host.Run(0.5f);
		Assert.Equal(StateManager.GAME, GameHarness.State);
		Assert.True(FallingBrick.transform.position.y < y);
	}

	[Fact]
	public void HeldMoveStepsAtOnceThenAfterTheInitialDelayThenAtTheRepeatRate()
	{
		StartRound();
		Host.Run(0.1f);
		float x = FallingBrick.transform.position.x;
		// Timeline from the press: x - step in the first frame, still x - step at 0.2 s, x -
		// 2·step by 0.26 s and x - 3·step by 0.36 s, compared to three decimals.
		float step = Singleton<SettingsManager>.Instance.brickMoveStep;

		Host.Press("GUI/GuiCamera/Controls/LeftButton", true);
		Host.Frame();
		Assert.Equal(x - step, FallingBrick.transform.position.x, 3);
		Host.Run(0.2f);
		Assert.Equal(x - step, FallingBrick.transform.position.x, 3);
		Host.Run(0.06f);
		Assert.Equal(x - 2 * step, FallingBrick.transform.position.x, 3);
		Host.Run(0.1f);
		Assert.Equal(x - 3 * step, FallingBrick.transform.position.x, 3);

		// Releasing left and pressing right in the same frame must step right once at once,
		// bringing x back to x - 2·step.
		Host.Press("GUI/GuiCamera/Controls/LeftButton", false);
		Host.KeyDown(KeyCode.RightArrow);
		Host.Frame();
		Assert.Equal(x - 2 * step, FallingBrick.transform.position.x, 3);
	}
}
