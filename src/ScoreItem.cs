/*
 * One score line on a results screen: it counts its label up from 0 to the value of the picked var
 * and reports through incrementFinished when done.
 */
using UnityEngine;

public class ScoreItem : MonoBehaviour {

	public UIVarIncrementerLabel uiVarIncrementLabel;
	public UILabel nameLabel;
	public UILabel valueLabel;
	public VarPicker scoreValuePicker;
	public VarPicker scoreNewHighscorePicker;
	private bool _checkForIncrementFinish;
	
	public bool incrementFinished {
		get {
			return uiVarIncrementLabel.incrementFinished;
		}
	}

	void Start ()
	{
		_checkForIncrementFinish = true;
		// The float var is truncated to int, so 1234.9 counts up to 1234.
		uiVarIncrementLabel.startIncrement(0, (int)Singleton<VarManager>.Instance.GetVarFloat(scoreValuePicker.selected));
	}

	void Update ()
	{
		if(_checkForIncrementFinish && uiVarIncrementLabel.incrementFinished) {
			_checkForIncrementFinish = false;
		}
	}
}
