using UnityEngine;

/// <summary>
/// Keeps the wizard floating beside the tower: it rises and sinks with the tower's height and faces
/// the tower, so it is flipped when it floats on the tower's right.
/// </summary>
public class FloatingCharacterPositioner : MonoBehaviour {
	public float heightOffset = 2f;
	public float followSpeed = 2f;

	private bool _flipped;

	public bool flipped {
		get { return _flipped; }
	}

	void Start() {
		_UpdateFlipped();
	}

	void Update() {
		Vector3 position = transform.position;
		float targetY = Singleton<VarManager>.Instance.GetVar<float>("Height") + heightOffset;
		position.y += (targetY - position.y) * Mathf.Min(1f, followSpeed * Time.deltaTime);
		transform.position = position;
		_UpdateFlipped();
	}

	private void _UpdateFlipped() {
		bool flipped = transform.position.x > 0f;
		if (flipped != _flipped) {
			_flipped = flipped;
			Vector3 scale = transform.localScale;
			scale.x = -scale.x;
			transform.localScale = scale;
		}
	}
}
