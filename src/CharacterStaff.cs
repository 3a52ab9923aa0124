using UnityEngine;

/**
 * Apply staff upgrades on wizard.
 */
public class CharacterStaff : MonoBehaviour {

	/// <summary>
	/// The previous animation library is destroyed only once the first library has been applied.
	/// </summary>
	private GameObject _staffObject;
	private bool _destroyPreviousAnimation;

	/**
	 * Get instances.
	 */
	void Start () {

		// get objects
		_staffObject = WBTools.FindChildByName(gameObject, "Staff");

		// register listeners
		Singleton<EventManager>.Instance.AddEventListener("SelectedStaff", _HandleStaffChange);

		// go!
		_HandleStaffChange(null);

		// they all need destroying over time
		_destroyPreviousAnimation = true;
	}

	/**
	 * On destroy.
	 */
	void OnDestroy () {
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("SelectedStaff", _HandleStaffChange);
		}
	}

	/**
	 * Handle outfit upgrade - change the animation library on the sprite animated.
	 */
	private void _HandleStaffChange(BaseEvent e) {
		Staff selectedStaff = Singleton<StaffManager>.Instance.selectedStaff;
		if (selectedStaff == null) { return; }

		// change animation by animation changing library
		tk2dSpriteAnimator staffAnimator = _staffObject.GetComponent<tk2dSpriteAnimator>();
		// Each staff's library is looked up by its varName plus the _ANIMATION suffix.
		GameObject staffAnimation = Singleton<ResourceManager>.Instance.GetByName(selectedStaff.varName + "_ANIMATION");
		GameObject oldLibrary = staffAnimator.Library.gameObject;

		// apply new library
		staffAnimator.Library = Instantiate(staffAnimation.GetComponent<tk2dSpriteAnimation>()) as tk2dSpriteAnimation;

		// play idle first frame during weapon transition instead of wizard character
		if (staffAnimator.GetClipByName("idle") != null) { staffAnimator.PlayFromFrame("idle", 0); }

		// if this isn't the first time we get change, destroy the old library
		if (_destroyPreviousAnimation) {
			// The library set up in the scene is left alone; only the copies made later are
			// destroyed.
			Destroy(oldLibrary);
		}
	}
}
