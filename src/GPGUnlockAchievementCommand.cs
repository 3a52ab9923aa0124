/*
 * Unlocks one Play Game Services achievement, by the id given at construction, when the command
 * executes; the success and fail callbacks are passed to the base command.
 */
using System;

/// <summary>
/// Unlocks a Play Game Services achievement.
/// </summary>
public class GPGUnlockAchievementCommand : AbstractCommand
{
	private string _achievementId;

	public GPGUnlockAchievementCommand(string achievementId, Action<object> onSuccess, Action<object> onFail) : base(onSuccess, onFail)
	{
		_achievementId = achievementId;
	}

	public override void Execute()
	{
		PlayGameServices.unlockAchievement(_achievementId);
	}
}
