using UnityEngine;

/// <summary>
/// A step that opens the tutorial wizard's text bubble with its text; Continue (a tap) closes it, and
/// the step is done once the bubble has closed.
/// </summary>
public class TutorialPanelStep : TutorialStep
{
	public string textId;

	private TextBubble _textBubble;

	public override void StartStep() {
		base.StartStep();

		_textBubble = WBTools.FindChildByName(Singleton<TutorialsManager>.Instance.tutorialWizard, "TextBubble").GetComponent<TextBubble>();
		_textBubble.Init();
		_textBubble.SetTexts(new string[] { Singleton<LanguageManager>.Instance.GetById(textId) });
		_textBubble.Open();

		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.TUTORIAL_PANEL_OPEN));
	}
	public override void Continue() {
		base.Continue();

		Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		_textBubble.Close();
	}
	public override void CleanUp() {
		base.CleanUp();

		if(Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		}
	}
	private void _HandleTextBubbleClosed(BaseEvent evt) {
		if(evt.data != (object)_textBubble) {
			return;
		}

		Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		_TutorialStepDone();
	}
}
