/*
 * Picks which friend scores to show as markers from a leaderboard result. Scores are sorted
 * ascending into _sortedScores, which every helper reads and trims in place. First, entries
 * crowded around tower checkpoint scores are dropped; then the top score is taken, then the lowest
 * friend score above the player's best, then random picks. Each pick deletes its near neighbours
 * so the kept scores stay spread out, and the returned list is in pick order, not sorted.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendScoresFilter
{
	const int _MIN_DIFFERENCE_WITH_CHECKPOINTS = 20;
	const int _MIN_DIFFERENCE_WITH_TOP_SCORE = 50;
	const int _MIN_DIFFERENCE_BETWEEN_SCORES = 250;

	private List<ScoreData> _sortedScores;

	public FriendScoresFilter ()
	{
	}

	public List<ScoreData> FilterFriendScores(ScoreData[] scores) 
	{
		List<ScoreData> friendScores = new List<ScoreData>();
		_sortedScores = new List<ScoreData>(scores);
		_sortedScores.Sort(sortFriendScoresByScore());
		// Reads the last element, so it runs only when there are scores.
		if(_sortedScores.Count > 0) _filterByCheckpointHeights();

		if(_sortedScores.Count > 0) {
			// Ascending order puts the highest score last.
			ScoreData topScoreData = _sortedScores[_sortedScores.Count - 1];
			friendScores.Add(topScoreData);

			// Friend scores less than 50 below the top one are dropped so their markers don't
			// crowd it.
			_removeLowerScores(topScoreData, _MIN_DIFFERENCE_WITH_TOP_SCORE);
			_sortedScores.Remove(topScoreData);

			// The player's best overall score, truncated to int.
			int maxOverallScoreThisLevel = (int)Singleton<VarManager>.Instance.GetVar<float>("Score_MaxOverall");
			if(maxOverallScoreThisLevel < topScoreData.score) {
				// The list is ascending, so the first match is the lowest friend score that beats
				// the player's best.
				for(int i = 0; i < _sortedScores.Count; i++) {
					ScoreData scoreData = _sortedScores[i];
					if(scoreData.score > maxOverallScoreThisLevel) {
						friendScores.Add(scoreData);
						_removeLowerScores(scoreData, _MIN_DIFFERENCE_BETWEEN_SCORES);
						_removeHigherScores(scoreData, _MIN_DIFFERENCE_BETWEEN_SCORES);
						_sortedScores.Remove(scoreData);
						break;
					}
				}
			}
			
			while(_sortedScores.Count > 0) {
				// Unity's integer Random.Range excludes the maximum, so the index is always valid.
				// Each pick also clears scores within 250 on both sides, and the loop ends once
				// every entry is picked or removed.
				int randomIndex = Random.Range(0, _sortedScores.Count);
				ScoreData scoreData = _sortedScores[randomIndex];

				friendScores.Add(scoreData);
				_removeLowerScores(scoreData, _MIN_DIFFERENCE_BETWEEN_SCORES);
				_removeHigherScores(scoreData, _MIN_DIFFERENCE_BETWEEN_SCORES);
				_sortedScores.Remove(scoreData);
			}
		}

		return friendScores;
	}

	private void _filterByCheckpointHeights ()
	{
		ScoreData topScoreData = _sortedScores[_sortedScores.Count - 1];
		// The checkpoint count covers heights up to the top score plus 20: a top of 1030 with a
		// factor of 10 gives 1050 / 10 = 105.
		int numCheckpoints = (topScoreData.score + _MIN_DIFFERENCE_WITH_CHECKPOINTS) / Singleton<SettingsManager>.Instance.heightToScoreFactor;
		List<int> towerLevelHeights = Singleton<TowerLevelManager>.Instance.GetTowerLevelHeights(numCheckpoints);
		List<int> towerLevelScores = new List<int>();
		
		for(int i = 0; i < towerLevelHeights.Count; i++) {
			towerLevelScores.Add(towerLevelHeights[i] * Singleton<SettingsManager>.Instance.heightToScoreFactor);
		}

		for(int i = 0; i < towerLevelScores.Count; i++) {
			if(_sortedScores.Count > 0) {
				int indexNearestCheckpoint = 0;
				ScoreData nearestScoreData = _sortedScores[indexNearestCheckpoint];
				int prevDiff = Mathf.Abs(towerLevelScores[i] - nearestScoreData.score);
				// Scores are ascending, so the distance to the checkpoint falls and then rises;
				// the scan stops at the first entry that is not closer.
				for(int j = 1; j < _sortedScores.Count; j++) {
					ScoreData scoreData = _sortedScores[j];
					int diff = Mathf.Abs(towerLevelScores[i] - scoreData.score);
					if(diff < prevDiff) {
						prevDiff = diff;
						nearestScoreData = scoreData;
					}
					else {
						break;
					}
				}

				// Signed offset that centres the removal window on the checkpoint. Checkpoint 500
				// and nearest 490 give 10, so lower neighbours under 10 below 490 and higher ones
				// under 30 above it go, which is everything strictly between 480 and 520.
				int currentDiff = towerLevelScores[i] - nearestScoreData.score;
				_removeLowerScores(nearestScoreData, _MIN_DIFFERENCE_WITH_CHECKPOINTS - currentDiff);
				_removeHigherScores(nearestScoreData, _MIN_DIFFERENCE_WITH_CHECKPOINTS + currentDiff);

				// The nearest score itself is removed only when it lies under 20 from the
				// checkpoint.
				if(prevDiff < _MIN_DIFFERENCE_WITH_CHECKPOINTS) {
					_sortedScores.Remove(nearestScoreData);
				}
			}
		}
	}

	/// <summary>
	/// Removes the run of entries directly below startScoreData whose gap to it is less than
	/// scoreDifference. The scan stops at the first wider gap, which relies on the list being
	/// ascending. A difference of zero or less removes nothing.
	/// </summary>
	private void _removeLowerScores (ScoreData startScoreData, int scoreDifference)
	{
		int startingIndex = _sortedScores.IndexOf(startScoreData);
		int lowerIndex = startingIndex - 1;
		int nrToRemove = 0;
		while(lowerIndex >= 0) {
			ScoreData lowerScore = _sortedScores[lowerIndex];
			if(startScoreData.score - lowerScore.score < scoreDifference) {
				++nrToRemove;
			}
			else {
				break;
			}
			--lowerIndex;
		}

		if(nrToRemove > 0) {
			_sortedScores.RemoveRange(startingIndex - nrToRemove, nrToRemove);
		}
	}

	/// <summary>
	/// Mirror of _removeLowerScores for the run directly above startScoreData.
	/// </summary>
	private void _removeHigherScores (ScoreData startScoreData, int scoreDifference)
	{
		int startingIndex = _sortedScores.IndexOf(startScoreData);
		int higherIndex = startingIndex + 1;
		int nrToRemove = 0;
		while(higherIndex < _sortedScores.Count) {
			ScoreData higherScore = _sortedScores[higherIndex];
			if(higherScore.score - startScoreData.score < scoreDifference) {
				++nrToRemove;
			}
			else {
				break;
			}
			++higherIndex;
		}
		
		if(nrToRemove > 0) {
			_sortedScores.RemoveRange(startingIndex + 1, nrToRemove);
		}
	}

	public static IComparer<ScoreData> sortFriendScoresByScore()
	{
		return new SortFriendScoresByScoreHelper();
	}
	
	private class SortFriendScoresByScoreHelper: IComparer<ScoreData>
	{
		/// <summary>
		/// Orders ascending by score. Equal scores compare as 0, and List.Sort does not keep their
		/// input order.
		/// </summary>
		public int Compare(ScoreData scoreDataA, ScoreData scoreDataB)
		{
			if (scoreDataA.score > scoreDataB.score)
				return 1;
			else if (scoreDataA.score < scoreDataB.score)
				return -1;
			else 
				return 0;
		}
	}
}
