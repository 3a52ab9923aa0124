/*
 * Reveals the new-highscore label once every ScoreItem has finished counting up, if
 * Score_NewMaxOverall is non-zero.
 */
using UnityEngine;

public class NewHighscoreToggler : MonoBehaviour {

	public ScoreItem[] scoreItems;
	public GameObject newHighscoreLabel;

	bool _newHighscoreCheckCompleted;

	
	void Start ()
	{
		newHighscoreLabel.SetActive(false);
	}

	void Update ()
	{
		// The check runs once, and the label keeps whatever state was set then. With no score
		// items, it completes on the first frame.
		if(!_newHighscoreCheckCompleted) {
			bool allCountingFinished = true;
			foreach(ScoreItem scoreItem in scoreItems) {
				if(!scoreItem.incrementFinished) {
					allCountingFinished = false;
				}
			}

			if(allCountingFinished) {
				if(Singleton<VarManager>.Instance.GetVar<float>("Score_NewMaxOverall") != 0) {
					newHighscoreLabel.SetActive(true);
				}
				_newHighscoreCheckCompleted = true;
			}
		}
	}
}
