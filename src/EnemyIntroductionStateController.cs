/*
 * Runs the enemy's introduction as a chain of callbacks. Enable freezes play and starts the intro
 * transform. When that transform ends, a text bubble is created and opened. OPEN_COMPLETED arms
 * tap handling, and a tap closes the bubble. CLOSE_COMPLETED starts the after-intro transform,
 * whose end resumes play and sets WAIT_TO_CAST. Each handler unsubscribes itself before the next
 * step subscribes, so every step fires once. _running marks play as frozen, so Disable can undo
 * the freeze if the chain is cut short.
 */
using UnityEngine;

/// <summary>
/// The enemy's one-time introduction: play freezes, the enemy grows and talks in a text bubble until
/// a tap closes it, then play resumes and the enemy waits to cast.
/// </summary>
public class EnemyIntroductionStateController : EnemyStateController
{
	private TextBubble _textBubble;
	private bool _running;

	public override void Enable(string prevStateName, object data = null)
	{
		base.Enable(prevStateName, data);
		_running = true;
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.INTRODUCTION_START));
		if (Singleton<BrickManager>.Instance.currentBrick != null) {
			// The falling brick is held in place during the introduction; _ResumePlay releases it.
			Singleton<BrickManager>.Instance.currentBrick.floating = true;
		}
		Singleton<BrickManager>.Instance.PauseSpawn();
		Singleton<VarManager>.Instance.SetVar<bool>("PHYSICS_PAUSED", true);
		_enemyController.OnTransformForIntroDone += _HandleTransformForIntroDone;
		_enemyController.TransformForIntro();
	}

	public override void Disable(string prevStateName)
	{
		base.Disable(prevStateName);
		// Disable can come at any step of the chain, so listeners for every step are removed.
		_RemoveListeners();
		if (_textBubble != null) {
			Destroy(_textBubble.gameObject);
			_textBubble = null;
		}
		// Left early (the round ended): play must not stay frozen.
		if (_running) {
			_ResumePlay();
		}
	}

	private void _RemoveListeners()
	{
		FingerGestures.OnGestureEvent -= _HandleTap;
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
			Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		}
		if (_enemyController != null) {
			_enemyController.OnTransformForIntroDone -= _HandleTransformForIntroDone;
			_enemyController.OnTransformAfterIntroDone -= _HandleTransformAfterIntroDone;
		}
	}

	private void _ResumePlay()
	{
		_running = false;
		// Each singleton is checked because Disable may run during teardown, after they are gone.
		if (Singleton<BrickManager>.exists && Singleton<BrickManager>.Instance.currentBrick != null) {
			Singleton<BrickManager>.Instance.currentBrick.floating = false;
		}
		if (Singleton<BrickManager>.exists) {
			Singleton<BrickManager>.Instance.ResumeSpawn();
		}
		if (Singleton<VarManager>.exists) {
			Singleton<VarManager>.Instance.SetVar<bool>("PHYSICS_PAUSED", false);
		}
	}

	private void _HandleTransformForIntroDone()
	{
		_enemyController.OnTransformForIntroDone -= _HandleTransformForIntroDone;
		// The bubble is created under the object named Center, then made to follow the enemy one
		// unit above it.
		_textBubble = Singleton<ResourceManager>.Instance.InstantiateByName("TEXT_BUBBLE_ENEMY", new Vector3(), GameObject.Find("Center")).GetComponent<TextBubble>();
		_textBubble.transform.localScale = Vector3.one;
		_textBubble.Init();
		_FillTextBubbleContent();
		_textBubble.gameObject.GetComponent<ObjectFollower>().FollowObject(_enemySharedData.gameObject, new Vector3(0, 1, 0), new Vector3(0, 1, 0));
		Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
		_textBubble.Open();
	}

	/// <summary>
	/// The first enemy, never met to its end, is shown as the first enemy; any other introduction is
	/// remembered as shown.
	/// </summary>
	private void _FillTextBubbleContent()
	{
		EnemyData enemyData = _enemy.enemyData;
		// The first-enemy text leaves INTRODUCTION_SHOWN unset, so the enemy's own introduction
		// can still appear on a later meeting.
		if (Singleton<EnemyManager>.Instance.firstEnemy != null
		    && Singleton<EnemyManager>.Instance.firstEnemy.id == enemyData.id
		    && Singleton<VarManager>.Instance.GetVar<float>(enemyData.id + "_End_Count_Total") == 0) {
			_textBubble.SetTitle(Singleton<LanguageManager>.Instance.GetById("ENEMY_FIRST"));
			_textBubble.SetTexts(new string[] { Singleton<LanguageManager>.Instance.GetById("ENEMY_FIRSTDESCRIPTION") });
		} else {
			_textBubble.SetTitle(Singleton<LanguageManager>.Instance.GetById(enemyData.id));
			_textBubble.SetTexts(new string[] { Singleton<LanguageManager>.Instance.GetById(enemyData.id + "DESCRIPTION") });
			Singleton<VarManager>.Instance.SetVar<bool>(enemyData.id + EnemyData.INTRODUCTION_SHOWN, true);
		}
	}

	private void _HandleTextBubbleOpened(BaseEvent evt)
	{
		Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
		// Taps are handled only once the bubble is fully open, so a tap during the opening
		// animation is ignored.
		FingerGestures.OnGestureEvent += _HandleTap;
		_enemyController.ShowTalking();
	}

	private void _HandleTap(Gesture gesture)
	{
		// Taps on objects whose name contains "Button" are left to those buttons and keep the
		// bubble open.
		if (gesture.Selection != null && gesture.Selection.name.Contains("Button")) {
			return;
		}
		// Any gesture other than a tap is ignored, and the handler stays subscribed until a tap
		// arrives.
		if (gesture is TapGesture) {
			FingerGestures.OnGestureEvent -= _HandleTap;
			_enemyController.SetNormalState();
			Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
			_textBubble.Close();
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.TAP));
		}
	}

	private void _HandleTextBubbleClosed(BaseEvent evt)
	{
		Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		// The bubble is destroyed here, so Disable only destroys one when the chain stopped before
		// this point.
		Destroy(_textBubble.gameObject);
		_textBubble = null;
		_enemyController.OnTransformAfterIntroDone += _HandleTransformAfterIntroDone;
		_enemyController.TransformAfterIntro();
	}

	private void _HandleTransformAfterIntroDone()
	{
		_enemyController.OnTransformAfterIntroDone -= _HandleTransformAfterIntroDone;
		// Play resumes before the state change, so WAIT_TO_CAST begins with physics and brick
		// spawning running again.
		_ResumePlay();
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.INTRODUCTION_STOP));
		_enemy.state = "WAIT_TO_CAST";
	}
}
