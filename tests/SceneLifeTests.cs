/*
 * Each test starts a round through RoundTests.StartRound, which returns a list that collects
 * recorded event names. It then runs frames through Host until a condition holds or a time limit
 * passes, and checks scene objects, the harness variables and that list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The round's surroundings: colours by tower level, the camera shakes, the wind, breezes and fireworks.
/// </summary>
public class SceneLifeTests
{
	[Fact]
	public void ReachingANewTowerLevelSendsColorChangeWithThatLevel()
	{
		List<string> events = RoundTests.StartRound();
		Host.KeyDown(KeyCode.DownArrow);

		Assert.True(Host.RunUntil(() => GameHarness.Vars.GetVar<int>("TowerLevel") == 1, 60f));

		// Colour changes are recorded as the event type, a colon and the level, so reaching level
		// 1 must leave exactly one entry ending in ":1".
		Assert.Equal(new[] { GameEvent.COLOR_CHANGE + ":1" }, events.FindAll(e => e.StartsWith(GameEvent.COLOR_CHANGE)));
		Assert.True(GameHarness.Vars.GetVar<float>("Height") >= Singleton<TowerLevelManager>.Instance.GetTowerLevelHeights(1)[0]);
	}

	[Fact]
	public void PlacedBrickShakesTheCamerasBrieflyAndTheySettleBack()
	{
		List<string> events = RoundTests.StartRound();
		Transform cameras = GameObject.Find("CameraContainer").transform;
		Vector3 start = cameras.localPosition;
		Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f);

		Host.Frame();
		// One frame after the placement the camera container is offset, and half a second later it
		// is back at exactly its starting local position.
		Assert.NotEqual(start, cameras.localPosition);
		Host.Run(0.5f);
		Assert.Equal(start, cameras.localPosition);
	}

	[Fact]
	public void TheWindPushesALandedBrickOffThePlatformButLeavesAFrozenOne()
	{
		RoundTests.StartRound();
		GameHarness.Vars.SetVar<float>("WindForce", 8f);
		Host.RunUntil(() => RoundTests.FallingBrick != null, 5f);
		Brick brick = RoundTests.FallingBrick;
		Assert.True(Host.RunUntil(() => brick.collided, 10f));

		brick.ChangeState("ICE");
		Host.Run(1f);
		// While the brick is in the ICE state, a second of wind leaves its x exactly at 0.
		Assert.Equal(0f, brick.transform.position.x);

		brick.ChangeState("NORMAL");
		Assert.True(Host.RunUntil(() => brick.transform.position.y < 0f, 5f));
		Assert.True(brick.transform.position.x > 4f);
	}

	static Component Find(System.Type type, string name)
	{
		return System.Array.Find(Object.FindObjectsOfType(type), o => o.name == name) as Component;
	}

	[Fact]
	public void ABreezeAndTheFireworksOfANewBestGoOnceTheyHavePlayed()
	{
		List<string> events = RoundTests.StartRound();
		Assert.True(Host.RunUntil(() => events.Contains(GameEvent.BRICK_PLACED), 10f));
		BaskTests.LoseRound();
		Assert.True(Host.RunUntil(() => Find(typeof(tk2dSpriteAnimator), "BREEZE(Clone)") && Find(typeof(ParticleSystem), "FIREWORKS(Clone)"), 5f));
		Component breeze = Find(typeof(tk2dSpriteAnimator), "BREEZE(Clone)"), fireworks = Find(typeof(ParticleSystem), "FIREWORKS(Clone)");

		Host.Run(1.5f);
		// Unity's overloaded == reports destroyed objects as null, which Assert.Null on the held
		// references would not see.
		Assert.True(breeze == null);
		Assert.True(fireworks == null);
	}
}
