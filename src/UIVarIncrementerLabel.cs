/*
 * Animates a label's integer from one value to another: startIncrement resets the state, and
 * Update interpolates by elapsed time until finished.
 */
using UnityEngine;

/// <summary>
/// Counts its label up from one number to another over duration seconds.
/// </summary>
public class UIVarIncrementerLabel : MonoBehaviour
{
	public UILabel label;
	public float duration = 1f;

	private int _from;
	private int _to;
	private float _elapsed;
	private bool _incrementFinished = true;

	public bool incrementFinished
	{
		get { return _incrementFinished; }
	}

	public void startIncrement(int from, int to)
	{
		_from = from;
		_to = to;
		_elapsed = 0f;
		_incrementFinished = false;
		label.text = from.ToString();
	}

	private void Update()
	{
		if (_incrementFinished)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		// A zero or negative duration jumps straight to the target; with a duration of 2, the
		// midpoint shows after 1 second.
		float t = duration > 0f ? Mathf.Clamp01(_elapsed / duration) : 1f;
		label.text = Mathf.RoundToInt(Mathf.Lerp(_from, _to, t)).ToString();
		_incrementFinished = t >= 1f;
	}
}
