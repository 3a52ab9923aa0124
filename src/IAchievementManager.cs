using UnityEngine;

/// <summary>
/// An achievement service that keeps the player's progress.
/// </summary>
public interface IAchievementManager
{
	GameObject gameObject { get; }
	Transform transform { get; }

	void Initialize();
	void ReportProgress(string achievementId, double percentCompleted);
	void AddAchievement(Achievement achievement);
	void ResetAchievements();
}
