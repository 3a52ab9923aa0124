using UnityEngine;

/// <summary>
/// Turns the wizard to face the tower wherever it floats: it is flipped (mirrored, facing left) while
/// it is to the right of the tower's centre.
/// </summary>
public class FloatingCharacterPositioner : MonoBehaviour {
	private bool _flipped;

	public bool flipped {
		get { return _flipped; }
	}

	void LateUpdate() {
		bool flipped = transform.position.x > 0f;
		if (flipped != _flipped) {
			_flipped = flipped;
			Vector3 scale = transform.localScale;
			scale.x = -scale.x;
			transform.localScale = scale;
		}
	}
}
