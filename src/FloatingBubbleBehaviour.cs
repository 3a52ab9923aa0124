using UnityEngine;

/**
 * Stupid bubble floating in the character queue.
 */
public class FloatingBubbleBehaviour : MonoBehaviour {

	// offset variations
	public float offsetFactorX = 0.25f;
	public float offsetFactorY = 0.5f;
	private float _timeOffset;

	// start position
	private Vector3 _startPos;

	/**
	 * Initialize start offset.
	 */
	void Start () {
		// A random phase between 0 and 100 keeps the bubbles out of step.
		_timeOffset = Random.Range(0, 100);
		_startPos = gameObject.transform.localPosition;
	}
	
	/***
	 * Float up and down.
	 */
	void Update () {
		Vector3 pos = new Vector3();
		// Uses real time, so bubbles keep floating even when timeScale is 0. Y moves at twice the
		// rate of X, tracing a figure-eight.
		pos.x = Mathf.Sin(_timeOffset + Time.realtimeSinceStartup * 1.0f) * offsetFactorX;
		pos.y = Mathf.Sin(_timeOffset + Time.realtimeSinceStartup * 2.0f) * offsetFactorY;
		gameObject.transform.localPosition = _startPos + pos;
	}
}
