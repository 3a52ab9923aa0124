using System;

/// <summary>
/// Resets the player's Play Game Services achievements.
/// </summary>
public class ResetAchievementsCommand : AbstractCommand
{
	public ResetAchievementsCommand(Action<object> onSuccess, Action<object> onFail) : base(onSuccess, onFail)
	{
	}

	public override void Execute()
	{
		PlayGameServices.resetAchievements();
	}
}
