using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Missions through the game: targets met in a round, MISSION_UPDATE, world levels, saved progress.
/// </summary>
public class MissionTests
{
	/// <summary>
	/// Boots to MAIN and starts a round in the selected world, recording the mission events.
	/// </summary>
	static List<string> StartRound(GameHarness harness)
	{
		harness.Boot();
		List<string> events = new List<string>();
		foreach (string type in new[] { MissionEvent.COMPLETED, MissionEvent.FAILED }) {
			string name = type;
			Singleton<EventManager>.Instance.AddEventListener(name, evt => events.Add(name + ":" + ((Mission)evt.data).id));
		}
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.START_WORLD));
		Assert.Equal(StateManager.INTRO, GameHarness.State);
		return events;
	}

	[Fact]
	public void ARoundCompletesTheBricksMissionWithTheCounterShowingAndFailsTheLowTower()
	{
		List<string> events = StartRound(new GameHarness());
		Mission bricks = Singleton<MissionManager>.Instance.GetMissionByVarName("WORLD_1ActiveMission1");
		Assert.Equal("Build a tower of 5 bricks.", bricks.GetDescription());

		Assert.True(Host.RunUntil(() => GameHarness.Vars.GetVar<int>("BricksInTower") == 2, 20f));
		Assert.Equal("2", GameObject.Find("GUI/GuiCamera/Hud/BrickCounter/BRICK_COUNTER(Clone)/Counter").GetComponent<tk2dTextMesh>().text);
		Assert.True(Host.RunUntil(() => events.Contains("COMPLETED:WORLD_1_BRICKS"), 60f));

		// The low-tower mission cannot be met once the tower is too high: it fails for this round.
		Assert.Contains("FAILED:WORLD_1_LOW_TOWER", events);
		Assert.False(bricks.isFailed || Singleton<MissionManager>.Instance.GetMissionByVarName("WORLD_1ActiveMission3").isCompleted);
		Assert.True(Singleton<MissionManager>.Instance.hasMissionsToFinish);
	}

	[Fact]
	public void MissionUpdateFinishesTheCompletedMissionTheNextComesInAndProgressIsKept()
	{
		GameHarness harness = new GameHarness();
		List<string> events = StartRound(harness);
		Assert.True(Host.RunUntil(() => events.Contains("COMPLETED:WORLD_1_BRICKS"), 60f));
		BaskTests.LoseRound();
		Host.Run(1.5f);

		// Next while the height still counts up.
		GameAnalytics.sent.Clear();
		GameHarness.Click("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/NextButton");
		Assert.True(Host.RunUntil(() => GameHarness.State == "MISSION_UPDATE", 2f));
		Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.MAIN, 10f));
		Assert.DoesNotContain(Host.Errors, e => e.Contains("Exception"));
		// The finished mission is reported with the rounds it was active.
		Assert.Contains("design Mission:GamesActive:WORLD_1_BRICKS 1", GameAnalytics.sent);
		Assert.Contains("design Mission:WORLD_1_BRICKS:GamesActive 1", GameAnalytics.sent);

		MissionManager missions = Singleton<MissionManager>.Instance;
		Assert.Equal("WORLD_1_COINS", missions.GetMissionByVarName("WORLD_1ActiveMission1").id);
		Assert.Contains(Singleton<WorldSelectManager>.Instance.worldItemListContainer.currentWorldItemList.missionRenderers, r => r.mission.id == "WORLD_1_COINS");
		Assert.False(missions.hasMissionsToFinish);

		// The low tower failed last round; the next round starts it anew, so the brick counter shows again.
		Host.Run(1f);
		GameHarness.Click("GUI/GuiCamera/Popups/CoinsForAd/CancelButton");
		Host.Run(1f);
		GameHarness.Click("GUI/GuiCamera/Menu/StartButton");
		Assert.True(Host.RunUntil(() => GameHarness.Vars.GetVar<int>("BricksInTower") == 2, 20f));
		Assert.Equal("2", GameObject.Find("GUI/GuiCamera/Hud/BrickCounter/BRICK_COUNTER(Clone)/Counter").GetComponent<tk2dTextMesh>().text);

		harness.Boot();
		Assert.Equal("WORLD_1_COINS", Singleton<MissionManager>.Instance.GetMissionByVarName("WORLD_1ActiveMission1").id);
		Assert.Equal(1, GameHarness.Vars.GetVar<int>("WORLD_1_BRICKSFinished"));
		Assert.Equal(2, GameHarness.Vars.GetVar<int>("WORLD_1_LOW_TOWERGamesActive"));
	}

	[Fact]
	public void FinishingTheLastLevelsMissionsLevelsTheWorldUpAndOpensTheNextWorld()
	{
		// World 1 seeded on its last level (dozens of rounds otherwise); the next start shows World 2's reward row.
		GameHarness game = new GameHarness().Boot();
		int finalLevel = Singleton<SettingsManager>.Instance.finalWorldLevel;
		GameHarness.Vars.SetVar<int>("WORLD_1", finalLevel - 1);
		game.Boot();
		Host.Run(1f);
		Assert.Contains("SubMenu/WorldUnlockItem/Label: World 2\n", Host.Look());
		int levelUps = 0;
		GameAnalytics.sent.Clear();
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.LEVEL_UP_COMPLETED, evt => levelUps++);
		MissionManager missions = Singleton<MissionManager>.Instance;

		// Three missions fill the slots, the fourth comes in after: two rounds of MISSION_UPDATE.
		for (int pass = 0; pass < 2; pass++) {
			for (int slot = 1; slot <= 3; slot++) {
				Mission mission = missions.GetMissionByVarName("WORLD_1ActiveMission" + slot);
				if (mission != null) missions.ForceFinishMission(mission);
			}
			GameHarness.Click("GUI/GuiCamera/Menu/StartButton");
			BaskTests.LoseRound();
			Host.Run(2.5f);
			GameHarness.Click("GUI/GuiCamera/Top/BASK_MESSAGE(Clone)/Content/NextButton");
			Assert.True(Host.RunUntil(() => GameHarness.State == "MISSION_UPDATE", 2f));
			Assert.True(Host.RunUntil(() => GameHarness.State == StateManager.MAIN, 15f));
		}

		// While World 2's unlock plays, its list tells it is open.
		Assert.True(Host.RunUntil(() => Host.Look().Contains("World 1 completed: World 2 is open!"), 2f));
		Assert.Contains("SubMenu/WorldUnlockItem/Label: World 2 is open", Host.Look());
		Assert.False(Singleton<WorldManager>.Instance.GetWorldByName("WORLD_2").unlockShown);
		Assert.Equal(1, levelUps);
		Assert.Contains("design Game:WorldProgress:Completed:WORLD_1_" + (finalLevel - 1), GameAnalytics.sent);
		Assert.Equal(finalLevel, GameHarness.Vars.GetVar<int>("WORLD_1"));
		Assert.True(Singleton<WorldManager>.Instance.GetWorldByName("WORLD_2").unlocked);
		Assert.NotNull(missions.GetMissionByVarName("WORLD_2ActiveMission1"));
		Assert.Null(missions.GetMissionByVarName("WORLD_1ActiveMission1"));
	}
}
