using UnityEngine;
using System.Collections.Generic;

/**
 * Apply different wardrobe upgrades.
 */
public class CharacterWardrobe : MonoBehaviour {

	private GameObject _outfitObject;
	private GameObject _maskObject;
	private GameObject _hatObject;

	/// <summary>
	/// Keyed by child object name, so children that share a name would share one flag.
	/// </summary>
	private Dictionary<string, bool> _destroyPreviousAnimation;

	/**
	 * Get instances.
	 */
	void Start () {

		// get objects
		_outfitObject = WBTools.FindChildByName(gameObject, "Outfit");
		_maskObject = WBTools.FindChildByName(gameObject, "Mask");
		_hatObject = WBTools.FindChildByName(gameObject, "Hat");

		// register listeners
		Singleton<EventManager>.Instance.AddEventListener("SelectedOutfit", _HandleOutfitChange);
		Singleton<EventManager>.Instance.AddEventListener("SelectedHat", _HandleHatChange);
		Singleton<EventManager>.Instance.AddEventListener("SelectedMask", _HandleMaskChange);

		// init dictionary
		_destroyPreviousAnimation = new Dictionary<string, bool>();

		// go!
		_HandleOutfitChange(null);
		_HandleHatChange(null);
		_HandleMaskChange(null);
	}

	/**
	 * On destroy.
	 */
	void OnDestroy () {
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener("SelectedOutfit", _HandleOutfitChange);
			Singleton<EventManager>.Instance.RemoveEventListener("SelectedHat", _HandleHatChange);
			Singleton<EventManager>.Instance.RemoveEventListener("SelectedMask", _HandleMaskChange);
		}
	}

	/**
	 * Handle outfit upgrade - change the animation library on the sprite animated.
	 */
	private void _HandleOutfitChange(BaseEvent e) {
		Outfit selectedOutfit = Singleton<WardrobeManager>.Instance.selectedOutfit;
		if (selectedOutfit != null) {
			changeSpriteAnimation(_outfitObject, selectedOutfit.varName);
		}
	}

	/**
	 * Handle hat upgrade - change the animation library on the sprite animated.
	 */
	private void _HandleHatChange(BaseEvent e) {
		Hat selectedHat = Singleton<WardrobeManager>.Instance.selectedHat;
		if (selectedHat != null) {
			changeSpriteAnimation(_hatObject, selectedHat.varName);
		}
	}

	/**
	 * Handle mask upgrade - change the animation library on the sprite animated.
	 */
	private void _HandleMaskChange(BaseEvent e) {
		Mask selectedMask = Singleton<WardrobeManager>.Instance.selectedMask;
		if (selectedMask != null) {

			// IMPORTANT: mask shouldn't be moved along z-axis but wizard transforms along z-axis so we needed to change the mask z value
			Vector3 maskPosition = _maskObject.transform.localPosition;
			// Mask sits at z -0.5 when in front of the hat, and at -0.15 otherwise.
			maskPosition.z = selectedMask.inFrontOfHat ? -0.5f : -0.15f;
			_maskObject.transform.localPosition = maskPosition;


			// change sprite animation
			changeSpriteAnimation(_maskObject, selectedMask.varName);
		}
	}

	/**
	 * Change & play animation.
	 */
	private void changeSpriteAnimation(GameObject go, string varname) {

		// change animation by animation changing library
		tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();

		// must use animation resource exists to check because we might be using totally different object (yay!)
		bool exists = Singleton<ResourceManager>.Instance.ResourceExists(varname + "_ANIMATION");
		// A missing resource hides the part entirely, and the old library is kept as it was.
		go.SetActive(exists);
		if (exists) {
			GameObject newAnimation = Singleton<ResourceManager>.Instance.GetByName(varname + "_ANIMATION");
			GameObject oldLibrary = animator.Library.gameObject;

			// apply new library
			animator.Library = Instantiate(newAnimation.GetComponent<tk2dSpriteAnimation>()) as tk2dSpriteAnimation;

			// play idle first frame during weapon transition instead of wizard character
			if (animator.GetClipByName("idle") != null) { animator.PlayFromFrame("idle", 0); }

			// if this isn't the first time we get change, destroy the old library
			if (_destroyPreviousAnimation.ContainsKey(go.name) && _destroyPreviousAnimation[go.name]) {
				Destroy(oldLibrary);
			} else {
				_destroyPreviousAnimation.Add(go.name, true);
			}
		}
	}
}
