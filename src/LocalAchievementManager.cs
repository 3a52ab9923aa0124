/*
 * Stores each achievement's progress as a saved float var named by its id plus _PROGRESS,
 * registered the first time the achievement is added or reported.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the achievements' progress on the device, each in a saved var named after the achievement.
/// </summary>
public class LocalAchievementManager : MonoBehaviour, IAchievementManager
{
	private const string _PROGRESS = "_PROGRESS";

	private List<string> _achievementIds = new List<string>();

	public void Initialize()
	{
	}

	public void AddAchievement(Achievement achievement)
	{
		if(_achievementIds.Contains(achievement.id))
		{
			return;
		}

		_achievementIds.Add(achievement.id);
		// The var starts at the achievement's own percentCompleted.
		Singleton<VarManager>.Instance.RegisterVar<float>(new VarData<float>(achievement.id + _PROGRESS, (float)achievement.percentCompleted));
		Singleton<SaveDataManager>.Instance.RegisterVar(achievement.id + _PROGRESS);
	}

	public void ReportProgress(string achievementId, double percentCompleted)
	{
		if(!_achievementIds.Contains(achievementId))
		{
			AddAchievement(new Achievement(achievementId));
		}

		float progress = Singleton<VarManager>.Instance.GetVar<float>(achievementId + _PROGRESS);
		// Progress never goes down: with 50 stored, a report of 30 keeps 50 and a report of 80
		// stores 80.
		Singleton<VarManager>.Instance.SetVar<float>(achievementId + _PROGRESS, Mathf.Max(progress, (float)percentCompleted));
	}

	public void ResetAchievements()
	{
		foreach(string achievementId in _achievementIds)
		{
			// Only ids added or reported since this object was created are reset.
			Singleton<VarManager>.Instance.SetVar<float>(achievementId + _PROGRESS, 0f);
		}
	}

	GameObject IAchievementManager.gameObject { get { return base.gameObject; } }
	Transform IAchievementManager.transform { get { return base.transform; } }
}
