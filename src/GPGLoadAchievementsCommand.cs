using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Loads the player's unlocked Play Game Services achievements and hands them to the callback.
/// </summary>
public class GPGLoadAchievementsCommand : AbstractCommand
{
	private Action<IAchievement[]> _callback;

	public GPGLoadAchievementsCommand(Action<IAchievement[]> callback, Action<object> onSuccess, Action<object> onFail) : base(onSuccess, onFail)
	{
		_callback = callback;
	}

	public override void Execute()
	{
		List<string> unlocked = PlayGameServices.getUnlockedAchievements();
		IAchievement[] achievements = new IAchievement[unlocked.Count];
		for(int i = 0; i < unlocked.Count; i++)
		{
			achievements[i] = new Achievement(unlocked[i], 100.0);
		}

		if(_callback != null)
		{
			_callback(achievements);
		}
	}
}
