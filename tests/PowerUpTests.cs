/*
 * Tests power-ups and perks during a round in World 1. StartRound boots, records power-up, brick
 * and cast events, enters the round through EnemyTests.EnterRound and returns only once a brick is
 * falling. TapFloating spawns a chosen power-up and taps it, instead of waiting for the game to
 * float one up. Each test then checks the event list, the vars and the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Power-ups and perks during a round, through the game's own start.
/// </summary>
public class PowerUpTests
{
	static List<string> StartRound()
	{
		new GameHarness().Boot();
		List<string> events = new List<string>();
		// Each listener appends only the event type, with no data, so tests check whether an event
		// happened, not what it carried.
		foreach (string type in new[] { GameEvent.POWERUP_ACQUIRED, GameEvent.POWERUP_USED, GameEvent.BRICK_PLACED, CastEffectEvent.DARK_SKY_DONE, CastEffectEvent.CAST_EFFECT_COMPLETE }) {
			string name = type;
			Singleton<EventManager>.Instance.AddEventListener(name, evt => events.Add(name));
		}
		EnemyTests.EnterRound("WORLD_1");
		// Waiting for a falling brick means the effects of a power-up on the current brick can be
		// seen right away.
		Assert.True(Host.RunUntil(() => RoundTests.FallingBrick != null, 5f));
		return events;
	}

	static void TapFloating(string powerUpId)
	{
		PowerUpManager powerUps = Singleton<PowerUpManager>.Instance;
		// SpawnFloatingPowerup returns the spawned object, and Host.PathOf turns it into a path
		// the tap can use.
		Host.Tap(Host.PathOf(powerUps.SpawnFloatingPowerup(powerUps.GetPowerUpById(powerUpId))));
	}

	[Fact]
	public void APowerUpFloatsUpAndATapAcquiresIt()
	{
		List<string> events = StartRound();

		// This test waits up to 30 s for the game to float a power-up up on its own, then taps
		// that one.
		Assert.True(Host.RunUntil(() => Object.FindObjectOfType(typeof(FloatingPowerUp)) != null, 30f));
		Host.Tap(Host.PathOf(((FloatingPowerUp)Object.FindObjectOfType(typeof(FloatingPowerUp))).gameObject));

		// One frame lets the tap be handled; the power-up is acquired and its floating object
		// destroyed.
		Host.Frame();
		Assert.Contains(GameEvent.POWERUP_ACQUIRED, events);
		Assert.Null(Object.FindObjectOfType(typeof(FloatingPowerUp)));
	}

	[Fact]
	public void AFloatingPowerUpStopsNoBrickAndATapOnItLeavesTheWizard()
	{
		// This test uses RoundTests.StartRound, whose event list records BRICK_DROPPED but no
		// power-up events.
		List<string> events = RoundTests.StartRound();
		PowerUpManager powerUps = Singleton<PowerUpManager>.Instance;
		GameObject floating = powerUps.SpawnFloatingPowerup(powerUps.GetPowerUpById("UpgradableStabilize"));
		CharacterPositioner wizard = (CharacterPositioner)Object.FindObjectOfType(typeof(CharacterPositioner));

		// Holding left pushes the brick off the platform; the floating power-up must not catch it,
		// so no BRICK_PLACED may appear.
		Host.KeyDown(KeyCode.LeftArrow);
		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_DROPPED), 10f));
		Host.KeyUp(KeyCode.LeftArrow);
		Assert.DoesNotContain(GameEvent.BRICK_PLACED, events);
		Host.Run(6f);
		// Unity's == treats destroyed objects as null, so the checks below see that the tap
		// removed the power-up but left the wizard.
		Host.Tap(Host.PathOf(floating));

		Host.Frame();
		Assert.True(floating == null);
		Assert.True(wizard != null);
	}

	[Fact]
	public void GoldenBrickPowerUpTurnsTheFallingBrickGoldAndItsLandingShowsTheMultiplier()
	{
		List<string> events = StartRound();
		Brick brick = RoundTests.FallingBrick;

		TapFloating("UpgradableGoldenBricks");

		// The effect is immediate: the brick captured before the tap is already in the GOLDEN
		// state.
		Assert.Equal("GOLDEN", brick.state);
		Assert.Contains(GameEvent.POWERUP_USED, events);
		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f));
		// On landing, the multiplier label shows 2X, and one second later it is gone from the
		// tree.
		Assert.Contains("GUI/GuiCamera/DangerLabels/GOLDEN_MULTIPLIER(Clone)/Label: 2X", Host.Look());
		Host.Run(1f);
		Assert.DoesNotContain("GOLDEN_MULTIPLIER", Host.Tree());
	}

	[Fact]
	public void LongBrickPowerUpMakesTheNextBrickTheLongOne()
	{
		StartRound();
		Brick falling = RoundTests.FallingBrick;

		TapFloating("UpgradableLongBrick");

		// The long brick is the next one spawned, so the test waits for a current brick that
		// differs from the one captured before.
		Assert.True(Host.RunUntil(() => RoundTests.FallingBrick != null && RoundTests.FallingBrick != falling, 15f));
		Assert.Equal("BRICK_I(Clone)", RoundTests.FallingBrick.name);
	}

	[Fact]
	public void ExtraHealthIsOfferedOnlyBelowMaximumAndAddsALife()
	{
		StartRound();
		// With UpgradableHealth at 2, extra health is not offered at full health; it is offered at
		// one below the maximum, and the tap brings health back to max.
		GameHarness.Vars.SetVar<int>("UpgradableHealth", 2);
		PowerUp extraHealth = Singleton<PowerUpManager>.Instance.GetPowerUpById("INSTANT_EXTRA_HEALTH");
		int max = GameHarness.Vars.GetVar<int>("MaxHealth");
		Assert.False(extraHealth.isAvailable);
		GameHarness.Vars.SetVar<int>("Health", max - 1);
		Assert.True(extraHealth.isAvailable);

		TapFloating("INSTANT_EXTRA_HEALTH");

		Assert.Equal(max, GameHarness.Vars.GetVar<int>("Health"));
	}

	[Fact]
	public void UndoWithAChargeRemovesTheNewestBrickAfterAMoment()
	{
		List<string> events = StartRound();
		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f));
		// bricks[0] is the only brick placed so far.
		Brick placed = Singleton<BrickManager>.Instance.bricks[0];
		int mana = GameHarness.Vars.GetVar<int>("Mana");

		// Undo removes the brick after a delay: it is still there after 0.2 s and gone after 0.4
		// s, costing one mana and leaving BricksInTower at 0.
		Host.Click("GUI/GuiCamera/Hud/BoostButtonsPanel/BoostButtons/UndoButton");
		Host.Run(0.2f);
		Assert.True(placed != null);
		Host.Run(0.2f);

		Assert.True(placed == null);
		Assert.Equal(mana - 1, GameHarness.Vars.GetVar<int>("Mana"));
		Assert.Equal(0, GameHarness.Vars.GetVar<int>("BricksInTower"));
	}

	[Fact]
	public void ALevelThreeCastDarkensTheSkyAndCompletesSoPerksWorkAgain()
	{
		List<string> events = StartRound();
		// At level 3, golden bricks cast an effect that darkens the sky; 0.7 s after the tap the
		// colour must differ from the normal one.
		GameHarness.Vars.SetVar<int>("UpgradableGoldenBricks", 3);
		SkyGradient sky = GameObject.Find("BackgroundParallax/Sky").GetComponent<SkyGradient>();
		Color normal = sky.GetComponent<tk2dSprite>().color;

		TapFloating("UpgradableGoldenBricks");
		Host.Run(0.7f);
		Assert.NotEqual(normal, sky.GetComponent<tk2dSprite>().color);

		// Once the cast completes, the sky must be back to its colour, and an undo after the next
		// landing must still cost one mana.
		Assert.True(Host.RunUntil(() => events.Contains(CastEffectEvent.CAST_EFFECT_COMPLETE), 5f));
		Assert.Contains(CastEffectEvent.DARK_SKY_DONE, events);
		Assert.Equal(normal, sky.GetComponent<tk2dSprite>().color);
		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f));
		int mana = GameHarness.Vars.GetVar<int>("Mana");
		Host.Click("GUI/GuiCamera/Hud/BoostButtonsPanel/BoostButtons/UndoButton");
		Host.Run(0.4f);
		Assert.Equal(mana - 1, GameHarness.Vars.GetVar<int>("Mana"));
	}
}
