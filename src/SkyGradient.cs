/*
 * Chains two iTween value tweens on one darkness value. The first runs from 0 to 1 at once, and
 * the second runs from 1 back to 0 after holdTime, each lasting fadeTime. With the defaults a cast
 * takes 0.3 + 0.5 + 0.3 = 1.1 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The sky behind the game: a strong cast darkens it, holds, and brings it back, then tells the cast
/// it is done.
/// </summary>
public class SkyGradient : MonoBehaviour
{
	public Color darkColor = new Color(0.05f, 0.07f, 0.12f, 1f);
	public float fadeTime = 0.3f;
	public float holdTime = 0.5f;

	private tk2dSprite _sprite;
	private Color _normalColor;

	void Start()
	{
		_sprite = GetComponent<tk2dSprite>();
		// The sprite's colour at start is the bright end of every lerp.
		_normalColor = _sprite.color;
		Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.DARK_SKY, _HandleDarkSky);
	}

	void OnDestroy()
	{
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.DARK_SKY, _HandleDarkSky);
		}
	}

	private void _HandleDarkSky(BaseEvent evt)
	{
		_Fade(0f, 1f, 0f, "_HandleDarkened");
	}

	private void _HandleDarkened()
	{
		_Fade(1f, 0f, holdTime, "_HandleBrightened");
	}

	private void _HandleBrightened()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new CastEffectEvent(CastEffectEvent.DARK_SKY_DONE));
	}

	private void _Fade(float from, float to, float delay, string onComplete)
	{
		Hashtable args = new Hashtable();
		args.Add("from", from);
		args.Add("to", to);
		args.Add("time", fadeTime);
		args.Add("delay", delay);
		args.Add("easetype", iTween.EaseType.easeInOutQuad);
		args.Add("onupdate", "_UpdateDarkness");
		// iTween calls these methods by their names on this object, so renaming them stops the
		// fade.
		args.Add("onupdatetarget", gameObject);
		args.Add("oncomplete", onComplete);
		args.Add("oncompletetarget", gameObject);
		iTween.ValueTo(gameObject, args);
	}

	private void _UpdateDarkness(float val)
	{
		// A value of 0 gives the starting colour and 1 gives darkColor, and easeInOutQuad shapes
		// the values in between.
		_sprite.color = Color.Lerp(_normalColor, darkColor, val);
	}
}
