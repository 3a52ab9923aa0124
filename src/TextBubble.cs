/*
 * Scales the bubble's object between zero and one with iTween and reports each finished tween as a
 * TextBubbleEvent carrying this bubble, so listeners can tell bubbles apart. Init must run before
 * SetTitle or SetTexts, because it looks up the Title and Text child labels.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A speech bubble with a title and lines of text that pops open and closed, telling listeners when
/// either has finished.
/// </summary>
public class TextBubble : MonoBehaviour
{
	private const float _TWEEN_TIME = 0.3f;

	private UILabel _titleLabel;
	private UILabel _textLabel;

	public void Init()
	{
		_titleLabel = WBTools.FindChildByName(gameObject, "Title").GetComponent<UILabel>();
		_textLabel = WBTools.FindChildByName(gameObject, "Text").GetComponent<UILabel>();
		// The bubble starts collapsed, so Open grows it from nothing.
		transform.localScale = Vector3.zero;
		Singleton<EventManager>.Instance.DispatchEvent(new TextBubbleEvent(TextBubbleEvent.INIT, this));
	}

	public void SetTitle(string title)
	{
		_titleLabel.text = title;
	}

	public void SetTexts(string[] texts)
	{
		// Each entry becomes one line of the label.
		_textLabel.text = string.Join("\n", texts);
	}

	public void Open()
	{
		_Scale(Vector3.one, iTween.EaseType.easeOutBack, "_HandleOpenCompleted");
	}

	public void Close()
	{
		_Scale(Vector3.zero, iTween.EaseType.easeInBack, "_HandleCloseCompleted");
	}

	private void _Scale(Vector3 scale, iTween.EaseType easeType, string onComplete)
	{
		// The running tween is stopped first, so a Close during an opening takes over from it.
		iTween.Stop(gameObject);
		Hashtable args = new Hashtable();
		args.Add("scale", scale);
		args.Add("time", _TWEEN_TIME);
		// The scale is set on localScale, relative to the parent.
		args.Add("islocal", true);
		args.Add("easetype", easeType);
		args.Add("oncomplete", onComplete);
		args.Add("oncompletetarget", gameObject);
		iTween.ScaleTo(gameObject, args);
	}

	private void _HandleOpenCompleted()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new TextBubbleEvent(TextBubbleEvent.OPEN_COMPLETED, this));
	}

	private void _HandleCloseCompleted()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new TextBubbleEvent(TextBubbleEvent.CLOSE_COMPLETED, this));
	}
}
