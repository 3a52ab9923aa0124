/*
 * Plays rounds with enemy wizards through the game's own START_WORLD event and checks what the
 * enemies do. It covers the speed-up enemy's introduction, casts and saved counts, the first enemy
 * chosen in WORLD_4, the zapper, and the bird obstacle of WORLD_3 with its hit events and spawn
 * spacing. Each test boots and sets EnemyManager.firstEnemyHeight to 1. It seeds saved vars such
 * as INTRODUCTION_SHOWN and End_Count_Total, then waits with Host.RunUntil under time limits.
 * Input comes by taps, clicks, keys and the Horizontal axis.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Enemy wizards in a round of WORLD_2, through the game's own start.
/// </summary>
public class EnemyTests
{
	/// <summary>
	/// Takes an existing harness so a test can Boot it again later and check what was saved. Either
	/// way it is booted here.
	/// </summary>
	public static GameHarness StartRoundWithEnemy(GameHarness harness = null)
	{
		harness = harness ?? new GameHarness();
		harness.Boot();
		Singleton<EnemyManager>.Instance.firstEnemyHeight = 1f;
		EnterRound("WORLD_2");
		return harness;
	}

	/// <summary>
	/// Starts a round of the world (unlocked, its unlock shown, and selected) as its Start button does.
	/// </summary>
	public static void EnterRound(string worldId)
	{
		// Saves the world as unlocked with its unlock already shown and selects it. The event must
		// then leave the game in INTRO at once.
		GameHarness.Vars.SetVar<int>(worldId, 1);
		GameHarness.Vars.SetVar<bool>(worldId + "UnlockShown", true);
		GameHarness.Vars.SetVar<string>("SelectedWorld", worldId);
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.START_WORLD));
		Assert.Equal(StateManager.INTRO, GameHarness.State);
	}

	static Enemy CurrentEnemy { get { return Singleton<EnemyManager>.Instance.currentEnemy; } }

	[Fact]
	public void SpeedUpEnemyIntroducesItselfCastsItsLevelAndMovesOut()
	{
		GameHarness harness = StartRoundWithEnemy();
		List<bool> spedUp = new List<bool>();
		// For each ENEMY_CAST_SEQUENCE_DONE, the listener records whether the falling brick has a
		// BrickTrailBehaviour and DropSpeedSpeedUp is above 0. The test expects two casts, both
		// true.
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.ENEMY_CAST_SEQUENCE_DONE, evt => spedUp.Add(RoundTests.FallingBrick.GetComponent<BrickTrailBehaviour>() != null && GameHarness.Vars.GetVar<float>("DropSpeedSpeedUp") > 0));

		Assert.True(Host.RunUntil(() => CurrentEnemy != null, 30f));
		Assert.IsType<EnemySpeedUp>(CurrentEnemy);
		Enemy enemy = CurrentEnemy;
		// Waits for both the INTRODUCTION state and a TextBubble. The bubble is kept so it can be
		// checked after the tap.
		Assert.True(Host.RunUntil(() => enemy.state == "INTRODUCTION" && Object.FindObjectOfType(typeof(TextBubble)) != null, 30f));
		TextBubble bubble = (TextBubble)Object.FindObjectOfType(typeof(TextBubble));
		Assert.Contains("The Hasty Wizard", Host.Look());
		Host.Run(1f);
		Host.Tap("GameWorld");

		Assert.True(Host.RunUntil(() => enemy.state == "WAIT_TO_CAST", 5f));
		// Unity's overloaded == makes a destroyed bubble compare equal to null, which Assert.Null
		// would not see.
		Assert.True(bubble == null);
		Assert.True(Host.RunUntil(() => CurrentEnemy == null, 60f));
		Assert.Equal(new[] { true, true }, spedUp);
		Assert.Equal(1, enemy.level);
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("EnemySpeedUp_Count"));
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("EnemySpeedUp_End_Count_Total"));

		// Booting the same harness again shows the saved vars kept: the introduction flag is set
		// and the end count stays at 1.
		harness.Boot();
		Assert.True(GameHarness.Vars.GetVar<bool>("EnemySpeedUpINTRODUCTION_SHOWN"));
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("EnemySpeedUp_End_Count_Total"));
	}

	[Fact]
	public void InWorld4TheFirstEnemyIsTheFirstOfTheUnlockChain()
	{
		new GameHarness().Boot();
		Singleton<EnemyManager>.Instance.firstEnemyHeight = 1f;
		EnterRound("WORLD_4");

		Assert.True(Host.RunUntil(() => CurrentEnemy != null, 30f));
		Assert.IsType<EnemySpeedUp>(CurrentEnemy);
	}

	[Fact]
	public void ZappingAWaitingEnemySpendsAChargeAndSendsItAway()
	{
		new GameHarness().Boot();
		// With the introduction marked shown, no tap is given before waiting for WAIT_TO_CAST.
		GameHarness.Vars.SetVar<bool>("EnemySpeedUpINTRODUCTION_SHOWN", true);
		Singleton<EnemyManager>.Instance.firstEnemyHeight = 1f;
		EnterRound("WORLD_2");
		int mana = GameHarness.Vars.GetVar<int>("Mana");
		Assert.True(Host.RunUntil(() => Singleton<EnemyManager>.Instance.enemyState == "WAIT_TO_CAST", 30f));
		Enemy enemy = CurrentEnemy;

		// The click sets ZAPPED at once and takes one Mana. The enemy must then be gone within 10
		// s.
		Host.Click("GUI/GuiCamera/Hud/BoostButtonsPanel/BoostButtonsLeft/EnemyZapperButton");

		Assert.Equal("ZAPPED", enemy.state);
		Assert.Equal(mana - 1, GameHarness.Vars.GetVar<int>("Mana"));
		Assert.True(Host.RunUntil(() => CurrentEnemy == null, 10f));
	}

	[Fact]
	public void ABrickSteeredIntoTheBirdKnocksItDown()
	{
		new GameHarness().Boot();
		// The bird's enemy comes once the two before it have had their rounds: seeded, not played.
		GameHarness.Vars.SetVar<bool>("EnemySpeedUpINTRODUCTION_SHOWN", true);
		GameHarness.Vars.SetVar<int>("EnemyIce_End_Count_Total", 3);
		Singleton<EnemyManager>.Instance.firstEnemyHeight = 1f;
		List<string> events = new List<string>();
		// Each listener records its own event type, so the list keeps which events fired and in
		// what order.
		foreach (string type in new[] { GameEvent.OBSTACLE_HIT, EnemyEvent.BIRD_HIT }) {
			string name = type;
			Singleton<EventManager>.Instance.AddEventListener(name, evt => events.Add(name));
		}
		EnterRound("WORLD_3");
		Assert.True(Host.RunUntil(() => CurrentEnemy is EnemyObstacle && CurrentEnemy.state == "INTRODUCTION" && Object.FindObjectOfType(typeof(TextBubble)) != null, 30f));
		Host.Run(1f);
		Host.Tap("GameWorld");
		BirdController bird = null;
		Assert.True(Host.RunUntil(() => (bird = (BirdController)Object.FindObjectOfType(typeof(BirdController))) != null, 30f));

		// Steers the falling brick toward the bird until the bird is gone.
		Assert.True(Host.RunUntil(() => {
			// Each frame the axis is set to the rounded x gap between bird and brick, clamped to
			// -1..1. For example, a gap of 2.7 rounds to 3 and gives 1, while 0.3 rounds to 0 and
			// stops steering.
			if (bird != null && RoundTests.FallingBrick != null) Host.SetAxis("Horizontal", Mathf.Clamp(Mathf.Round(bird.transform.position.x - RoundTests.FallingBrick.transform.position.x), -1, 1));
			// Becomes true through Unity's == once the bird object is destroyed.
			return bird == null;
		}, 10f));
		Assert.Equal(new[] { GameEvent.OBSTACLE_HIT, EnemyEvent.BIRD_HIT }, events);
	}

	[Fact]
	public void TheBirdOfASecondCastSpawnsFiveUnitsBehindTheFirst()
	{
		new GameHarness().Boot();
		GameHarness.Vars.SetVar<bool>("EnemySpeedUpINTRODUCTION_SHOWN", true);
		GameHarness.Vars.SetVar<int>("EnemyIce_End_Count_Total", 3);
		// With EnemyBaseLevel saved as 1, the test expects two BIRD_SPAWNED events in the round.
		GameHarness.Vars.SetVar<int>("EnemyBaseLevel", 1);
		Singleton<EnemyManager>.Instance.firstEnemyHeight = 1f;
		List<float> spacings = new List<float>();
		Singleton<EventManager>.Instance.AddEventListener(PowerUpEvent.BIRD_SPAWNED, evt => {
			List<float> xs = new List<float>();
			foreach (BirdController b in Object.FindObjectsOfType(typeof(BirdController))) xs.Add(b.transform.position.x);
			// A gap is stored only when exactly two birds exist, else 0. So spacings[0] is 0 for
			// the lone first bird, and spacings[1] must be 5 to two decimals.
			spacings.Add(xs.Count == 2 ? Mathf.Abs(xs[0] - xs[1]) : 0f);
		});
		EnterRound("WORLD_3");
		Assert.True(Host.RunUntil(() => CurrentEnemy is EnemyObstacle && CurrentEnemy.state == "INTRODUCTION" && Object.FindObjectOfType(typeof(TextBubble)) != null, 30f));
		Host.Run(1f);
		Host.Tap("GameWorld");
		// Bricks dropped fast, so the second cast comes before the first bird is past x 0.
		Host.KeyDown(KeyCode.DownArrow);

		Assert.True(Host.RunUntil(() => spacings.Count == 2, 30f));
		Assert.Equal(5f, spacings[1], 2);
	}
}
