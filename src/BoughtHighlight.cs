/*
 * Plays a short scale pulse on this object when something is bought. ShowBoughtHighlight tweens
 * the scale up by 15% from the cached base scale over 0.2 seconds, and on completion
 * _HandleBoughtHighlightVisible tweens it back to that base.
 */
using System.Collections;
using UnityEngine;

public class BoughtHighlight: MonoBehaviour
{
	const float _BOUGHT_HIGHLIGHT_SCALE = 1.15f;
	const float _TWEEN_TIME = 0.2f;
			
	/// <summary>
	/// Base scale the pulse starts from and returns to; it stays zero until Start or the first
	/// highlight fills it.
	/// </summary>
	private Vector3 _initialScale;

	void Start ()
	{
		_initialScale = transform.localScale;
	}

	void OnDestroy ()
	{
		iTween.Stop(gameObject);
	}

	public void ShowBoughtHighlight()
	{		
		// Covers a highlight request that arrives before Start has run.
		if(_initialScale == Vector3.zero) {
			_initialScale = transform.localScale;
		}
		// Stopping and resetting first makes a repeated call restart from the base scale, instead
		// of from a half-grown size: a base of 1 always targets 1.15.
		iTween.Stop(gameObject);
		transform.localScale = _initialScale;
		Vector3 scale = _initialScale * _BOUGHT_HIGHLIGHT_SCALE;
		
		Hashtable h = new Hashtable();
		h.Add("time", _TWEEN_TIME);
		h.Add("scale", scale);
		// With time scale respected, the pulse freezes while timeScale is 0.
		h.Add("ignoretimescale", false);
		h.Add("easetype", "easeInOutCirc");
		h.Add("oncomplete", "_HandleBoughtHighlightVisible");
		h.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(gameObject, h);
	}

	void _HandleBoughtHighlightVisible ()
	{
		Hashtable h = new Hashtable();
		h.Add("time", _TWEEN_TIME);
		h.Add("scale", _initialScale);
		h.Add("ignoretimescale", false);
		h.Add("easetype", "easeInOutCirc");
		h.Add("oncomplete", "_HandleBoughtHighlightVisible");
		h.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(gameObject, h);
	}
}
