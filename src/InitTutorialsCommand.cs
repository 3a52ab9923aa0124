/// <summary>
/// Registers the tutorials in the order they take priority: the first rounds of WORLD_1 and of
/// WORLD_2 (the first enemies), the endless WORLD_6 and the one after all worlds are completed.
/// </summary>
public class InitTutorialsCommand : AbstractCommand
{
	public override void Execute()
	{
		// A step's lambda sets that step's text id and, for the magic step, also the power-up name
		// UpgradableStabilize.
		TutorialsManager tutorialsManager = Singleton<TutorialsManager>.Instance;

		// The WORLD_1 tutorial brings the wizard in and shows two panels, waits for a brick to
		// fall, then explains health. It has the player tap the magic for UpgradableStabilize and
		// use it, then moves the wizard out.
		tutorialsManager.RegisterTutorial(new Tutorial("TUTORIAL_WORLD_1", "WORLD_1")
			.AddStep<TutorialWizardMoveInStep>()
			.AddStep<TutorialPanelStep>(step => step.textId = "TUTORIAL_WORLD_1_WELCOME")
			.AddStep<TutorialPanelStep>(step => step.textId = "TUTORIAL_WORLD_1_DROP")
			.AddStep<TutorialWaitForFallenBrickStep>()
			.AddStep<TutorialPanelStep>(step => step.textId = "TUTORIAL_WORLD_1_HEALTH")
			.AddStep<TutorialTapMagicStep>(step => { step.textId = "TUTORIAL_WORLD_1_MAGIC"; step.powerUpName = "UpgradableStabilize"; })
			.AddStep<TutorialUsePowerupStep>(step => step.textId = "TUTORIAL_WORLD_1_POWERUP")
			.AddStep<TutorialWizardMoveOutStep>());

		// WORLD_2 teaches the undo and the enemy zapper after the first fallen brick.
		tutorialsManager.RegisterTutorial(new Tutorial("TUTORIAL_WORLD_2", "WORLD_2")
			.AddStep<TutorialWizardMoveInStep>()
			.AddStep<TutorialPanelStep>(step => step.textId = "TUTORIAL_WORLD_2_WELCOME")
			.AddStep<TutorialPanelStep>(step => step.textId = "TUTORIAL_WORLD_2_STACK")
			.AddStep<TutorialWaitForFallenBrickStep>()
			.AddStep<TutorialUseUndoStep>(step => step.textId = "TUTORIAL_WORLD_2_UNDO")
			.AddStep<TutorialUseEnemyZapperStep>(step => step.textId = "TUTORIAL_WORLD_2_ZAPPER")
			.AddStep<TutorialWizardMoveOutStep>());

		tutorialsManager.RegisterTutorial(new Tutorial("TUTORIAL_ENDLESS", "WORLD_6", null, true)
			.AddStep<TutorialWizardMoveInStep>()
			.AddStep<TutorialPanelStep>(step => step.textId = "TUTORIAL_ENDLESS_WELCOME")
			.AddStep<TutorialWizardMoveOutStep>());

		// No world is given. The lambda reads allWorldsCompleted each time it is called, not once
		// at registration, so it follows the player's progress.
		tutorialsManager.RegisterTutorial(new Tutorial("TUTORIAL_GAME_COMPLETED", null, () => Singleton<WizardLevelManager>.Instance.allWorldsCompleted)
			.AddStep<TutorialWizardMoveInStep>()
			.AddStep<TutorialPanelStep>(step => step.textId = "TUTORIAL_GAME_COMPLETED_WELCOME")
			.AddStep<TutorialWizardMoveOutStep>());
	}
}
