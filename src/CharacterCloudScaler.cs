/*
 * Pulses a cloud by shrinking its x and y scale between 90% and 100% of its starting scale, with
 * each cloud on its own random phase.
 */
using UnityEngine;

/**
 * Scale clouds in character queue.
 */
public class CharacterCloudScaler : MonoBehaviour {
	private const float _SCALING_DECREASE_FACTOR = 0.1f;

	private Vector3 _originalLocalScale;
	private float _timeOffset;

	/**
	 * Initialize time offset.
	 */
	void Start () {
		// A random 0–2 second phase keeps clouds from pulsing in step.
		_timeOffset = Random.Range(0f, 2f);
		_originalLocalScale = transform.localScale;
	}
	
	/***
	 * Update cloud scaling.
	 */
	void Update () {
		// Sine 1 gives 1 - 2 × 0.5 × 0.1 = 0.9; sine -1 gives 1.0. The cycle repeats every π
		// seconds.
		float scaling = 1f - (Mathf.Sin((Time.time + _timeOffset) * 2f) + 1f) * 0.5f * _SCALING_DECREASE_FACTOR;
		// Z scale is set to 1, not kept from the original scale.
		transform.localScale = new Vector3(_originalLocalScale.x * scaling, _originalLocalScale.y * scaling, 1);
	}
}
