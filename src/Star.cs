/*
 * Shows the "Locked" or the "Unlocked" child to match the locked flag; Awake finds both children
 * by name and reapplies the flag so the display starts in step.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
	
	private GameObject _lockedObject;
	private GameObject _unlockedObject;
	private bool _locked;
	
	private void Awake()
	{
		_lockedObject = WBTools.FindChildByName(this.gameObject, "Locked");
		_unlockedObject = WBTools.FindChildByName(this.gameObject, "Unlocked");
		
		locked = _locked;
	}

	public bool locked
	{
		get
		{
			return _locked;
		}
		set
		{
			_locked = value;
			
			_lockedObject.SetActive(_locked);
			_unlockedObject.SetActive(!_locked);
		}
	}
}
