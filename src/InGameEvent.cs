/*
 * Runs one enemy event from spawn to exit: Init computes the level and cast budget, spawns the
 * enemy above the tower and waits, paused, for its feed-forward animation. Once the tower "Height"
 * reaches eventHeight, the event resumes, after an introduction when one is needed, and each brick
 * spawn starts a cast. A cast finishes only when both the enemy's animation and the subclass's
 * effect report done. After the last cast the enemy laughs and moves out, and Stop runs once both
 * ending and move-out have happened. Subclasses hook in through the protected virtual start,
 * pause, resume, stop, prepare and execute methods.
 */
using UnityEngine;

public class InGameEvent : MonoBehaviour
{
	/// <summary>
	/// Vertical offset kept between the tower top and the enemy holder, both at spawn and while
	/// following "Height".
	/// </summary>
	private const int _EXTRA_EVENT_HEIGHT = 4;

	[HideInInspector]
	public float eventHeight;
	public VarPicker varPicker = new VarPicker();
	[HideInInspector]
	public int level = 1;
	public EnemyData enemy;
	
	protected bool _ready;
	protected bool _showingIntro;
	protected TextBubble _textBubble;
	private float _enemyStartY;
	protected GameObject _enemyObject;
	private GameObject _enemyHolder;
	private EnemyController _enemy;
	private bool __started;
	private bool _stopping;
	private bool _paused;
	private bool _readyToEnd;
	private bool _movedOut;
	/// <summary>
	/// Casts started so far; compared with _maxCastCount in _HandleCastDone to decide when the
	/// enemy stops casting.
	/// </summary>
	private int _castCount;
	protected int _maxCastCount;
	/// <summary>
	/// Set while the subclass's effect for the current cast is still running; cleared by
	/// _EventCastDone.
	/// </summary>
	private bool _eventCasting;
	/// <summary>
	/// Set while the enemy's cast animation is still running; cleared by _HandleCastDone. The
	/// sequence is done only when both flags are clear.
	/// </summary>
	private bool _enemyCasting;
	private bool _feedForwardDone;
	private float _enemyTargetY;

	public delegate void InGameEventHandler(InGameEvent inGameEvent);
	public event InGameEventHandler OnEnemyMovedOut;
	public event InGameEventHandler OnEventDone;

	public void Init()
	{
		// Level is base level plus past encounters of this enemy plus one, e.g. base 2 and
		// "_Count" 3 give level 6; it must be set before _SetMaxBricks, which subclasses derive
		// from level.
		level = Singleton<VarManager>.Instance.GetVar<int>("EnemyBaseLevel") + Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected + "_Count") + 1;
		_SetMaxBricks();
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleEnd);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME, _HandleEnd);
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.INGAME_EVENT_STARTED, varPicker.selected));
		ready = false;
		_StartFeedForward();
	}

	private void OnDestroy()
	{
		_RemoveEventListeners();
	}

	/// <summary>
	/// Tears down listeners, the enemy, its holder and any text bubble, then sets ready back to
	/// true; natural is passed to _StopEvent so subclasses can tell a normal end from a game-over
	/// teardown.
	/// </summary>
	public void Cleanup(bool natural = true)
	{
		_RemoveEventListeners();
		__started = false;
		_StopEvent(natural);
		ready = true;
		_showingIntro = false;

		if (_enemy != null)
		{
			_enemy.OnFeedForwardDone -= _HandleFeedForwardDone;
			_enemy.OnCastDone -= _HandleCastDone;
			_enemy.OnMoveOutDone -= _HandleMoveOutDone;
			_enemy.OnTransformForIntroDone -= _HandleEnemyTransformForIntroDone;
			_enemy.OnTransformAfterIntroDone -= _HandleEnemyTransformAfterIntroDone;
			Destroy(_enemy.gameObject);
			_enemy = null;
		}

		if (_enemyHolder != null)
		{
			iTween.Stop(_enemyHolder);
			Destroy(_enemyHolder);
			_enemyHolder = null;
		}

		if (_textBubble != null)
		{
			Destroy(_textBubble.gameObject);
			_textBubble = null;
		}
	}

	/// <summary>
	/// natural is true when the event ended through its own cast cycle and false from GAME_OVER or
	/// END_GAME; only the natural path announces the end and resumes brick spawning, while
	/// OnEventDone fires either way.
	/// </summary>
	public void Stop(bool natural = true)
	{
		Cleanup(natural);
		if (natural)
		{
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.INGAME_EVENT_ENDED, varPicker.selected + "_End"));
			Singleton<BrickManager>.Instance.ResumeSpawn();
		}
		if (OnEventDone != null)
		{
			OnEventDone(this);
		}
	}

	private void _RemoveEventListeners()
	{
		// The singleton may already be gone during scene teardown, so removal is skipped then.
		if (Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleEnd);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.END_GAME, _HandleEnd);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_PLACED, _HandleBrickPlaced);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_CHANGED, _HandleBrickChanged);
			Singleton<EventManager>.Instance.RemoveEventListener("Height", _HandleHeightChanged);
			Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
			Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		}

		if(_enemy != null) {
			_enemy.Stop();
			_enemy.OnFeedForwardDone -= _HandleFeedForwardDone;
			_enemy.OnCastDone -= _HandleCastDone;
			_enemy.OnMoveOutDone -= _HandleMoveOutDone;
			_enemy.OnCastExecuteStart -= _HandleCastExecuteStart;
			Destroy(_enemy.gameObject);
			_enemy = null;
		}

		FingerGestures.OnGestureEvent -= _HandleTap;
	}

	/// <summary>
	/// Forces the cast budget to be used up and runs the cast-done handling at once, so the enemy
	/// goes straight to laughing and moving out without further casts.
	/// </summary>
	public void Block()
	{
		_castCount = _maxCastCount;
		_HandleCastDone();
	}

	private void Update()
	{
		if (_enemyHolder != null)
		{
			Vector3 pos = _enemyHolder.transform.position;
			// Eases the holder toward _enemyTargetY by 75% of the remaining gap per second, e.g.
			// from 6 to target 10 with deltaTime 0.02 it moves 4*0.75*0.02 = 0.06 to 6.06, and
			// snaps onto the target once within 0.1.
			if (pos.y != _enemyTargetY)
			{
				float dist = _enemyTargetY - pos.y;
				float moveSpeed = 0.75f;
				float nextY = (pos.y + (dist * moveSpeed * Time.deltaTime));
				if (Mathf.Abs(nextY - _enemyTargetY) < 0.1f)
				{
					nextY = _enemyTargetY;
				}
				pos.y = nextY;
				_enemyHolder.transform.position = pos;
			}
		}
		UpdateEvent();
	}

	protected virtual void UpdateEvent()
	{
	}

	private void _UpdateEnemyPosition()
	{
		if (_enemyHolder != null)
		{
			// Keeps the enemy 4 units above the current tower height; while paused the target is
			// not allowed below the spawn height, e.g. start 24 and height 10 gives target 14,
			// raised back to 24.
			_enemyTargetY = Singleton<VarManager>.Instance.GetVar<float>("Height") + _EXTRA_EVENT_HEIGHT;
			if (_paused)
			{
				if (_enemyTargetY < _enemyStartY)
				{
					_enemyTargetY = _enemyStartY;
				}
			}
		}
	}

	protected virtual void _SetMaxBricks()
	{
		_maxCastCount = level;
	}

	private void _StartFeedForward()
	{
		_SpawnEnemy();
	}

	protected virtual void _StartEvent()
	{
		__started = true;
	}
	
	protected virtual void _PauseEvent()
	{
		_paused = true;
	}
	
	protected virtual void _ResumeEvent()
	{
		_paused = false;
		_UpdateEnemyPosition();
	}
	
	protected virtual void _StopEvent(bool natural)
	{
	}
	
	protected void _SpawnEnemy()
	{
		// The holder carries the enemy so Update can move it vertically; it starts at eventHeight
		// + 4 and z 4, with the target equal to the start so it stays still at first.
		_enemyHolder = new GameObject();
		GameObject gameWorld = GameObject.Find("/GameWorld");
		_enemyHolder.transform.parent = gameWorld.transform;
		_enemyHolder.name = "Enemy " + varPicker.selected;
		_enemyStartY = eventHeight + _EXTRA_EVENT_HEIGHT;
		_enemyHolder.transform.position = new Vector3(0, _enemyStartY, 4);
		_enemyTargetY = _enemyStartY;
		_enemyObject = Singleton<ResourceManager>.Instance.InstantiateByName(varPicker.selected);
		_enemy = _enemyObject.GetComponent<EnemyController>();
		_enemy.transform.parent = _enemyHolder.transform;
		_enemy.OnFeedForwardDone += _HandleFeedForwardDone;
		_enemy.StartFeedForward();
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_PLACED, _HandleBrickPlaced);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_SPAWNED, _HandleBrickSpawned);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_CHANGED, _HandleBrickChanged);
		Singleton<EventManager>.Instance.AddEventListener("Height", _HandleHeightChanged);
		// The event is marked started but left paused; _CheckEventStatus resumes it once the
		// height and feed-forward conditions hold.
		_PauseEvent();
		_StartEvent();
	}
	
	private void _CheckEventStatus(bool onBrickPlaced = false)
	{
		// Nothing starts or resumes while the event is ending or while a power-up is active.
		if (_stopping || Singleton<PowerUpManager>.Instance.powerUpActive)
		{
			return;
		}
		var height = Singleton<VarManager>.Instance.GetVar<float>("Height");
		// Resume requires all three: tower at or above eventHeight, enemy feed-forward finished,
		// and the event still paused; an introduction is only started from a brick placement and
		// never twice at once.
		if (height >= eventHeight && _feedForwardDone && _paused)
		{
			if (_RequiresIntroduction())
			{
				if(!_showingIntro && onBrickPlaced) {
					_StartIntroduction();
				}
			}
			else
			{
				_ResumeEvent();
			}
		}
	}

	private bool _RequiresIntroduction()
	{
		// first enemy and previously faced
		if (  Singleton<EnemyManager>.Instance.firstEnemy != null
		   && Singleton<EnemyManager>.Instance.firstEnemy == enemy
		   && Singleton<EnemyManager>.Instance.inFirstEnemyFlow
		   && Singleton<VarManager>.Instance.GetVar<float>(enemy.id + "_End_Count_Total") > 0) {
			return false;
		}

		// generic enemy
		return !Singleton<VarManager>.Instance.GetVar<bool>(enemy.id + "INTRODUCTION_SHOWN");
	}

	protected virtual void _CastSpell()
	{
		// Only one cast runs at a time; once the budget is used, the next spawn ends the event
		// instead of casting.
		if (_enemyCasting || _eventCasting) {
			return;
		}
		if (_readyToEnd) {
			_EndEvent();
		} else {
			_castCount++;
			// The execute-start handler is attached before StartCast so _ExecuteSpell runs when
			// the enemy reaches that point of its animation, and _PrepareExecuteSpell runs before
			// any of it.
			_enemy.OnCastExecuteStart += _HandleCastExecuteStart;
			_PrepareExecuteSpell();
			_enemyCasting = true;
			_eventCasting = true;
			_enemy.OnCastDone += _HandleCastDone;
			_enemy.StartCast();
			_CastSequenceStart();
		}
	}

	protected void _CastSequenceStart()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.ENEMY_CAST_SEQUENCE_START));
	}

	protected void _EventCastDone() {
		_eventCasting = false;
		_CheckCastSequenceDone();
	}

	protected void _CheckCastSequenceDone()
	{
		// Called from both completion paths, so ENEMY_CAST_SEQUENCE_DONE is sent exactly when the
		// later of the enemy animation and the event effect finishes.
		if (!_eventCasting && !_enemyCasting) {
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.ENEMY_CAST_SEQUENCE_DONE));
		}
	}

	private void _EndEvent()
	{
		// Pauses and marks stopping; Stop follows either here or from _HandleMoveOutDone,
		// whichever of stopping and moved-out becomes true second.
		if (!_stopping)
		{
			_PauseEvent();
			_stopping = true;
			_CheckEnemyDone();
		}
	}
	
	protected virtual void _PrepareExecuteSpell()
	{
	}
	
	protected virtual void _ExecuteSpell()
	{
	}

	/// <summary>
	/// Freezes play for the introduction: the current brick floats, spawning and physics pause,
	/// then the enemy transforms and _HandleEnemyTransformForIntroDone opens the text bubble.
	/// </summary>
	private void _StartIntroduction()
	{
		_showingIntro = true;
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.INTRODUCTION_START));
		if (Singleton<BrickManager>.Instance.currentBrick != null) {
			Singleton<BrickManager>.Instance.currentBrick.GetComponent<Brick>().floating = true;
		}
		Singleton<BrickManager>.Instance.PauseSpawn();
		Singleton<VarManager>.Instance.SetVar<bool>("PHYSICS_PAUSED", true);
		_enemy.OnTransformForIntroDone += _HandleEnemyTransformForIntroDone;
		_enemy.TransformForIntro();
	}

	private void _HandleEnemyTransformForIntroDone()
	{
		_enemy.OnTransformForIntroDone -= _HandleEnemyTransformForIntroDone;
		_OpenTextBubble();
	}

	private void _OpenTextBubble()
	{
		_textBubble = Singleton<ResourceManager>.Instance.InstantiateByName("TEXT_BUBBLE_ENEMY", new Vector3(), GameObject.Find("Center")).GetComponent<TextBubble>();
		_textBubble.transform.localScale = Vector3.one;
		_textBubble.Init();
		_FillTextBubbleContent();
		// The bubble tracks the enemy object with a one-unit upward offset; OPEN_COMPLETED is
		// listened for before Open so the tap handler gets attached once it has opened.
		_textBubble.gameObject.GetComponent<ObjectFollower>().FollowObject(_enemyObject, new Vector3(0, 1, 0), new Vector3(0, 1, 0));
		Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
		_textBubble.Open();
	}

	private void _FillTextBubbleContent() {
		// The generic first-enemy text is shown while that enemy has never been beaten; only the
		// enemy-specific branch records INTRODUCTION_SHOWN.
		if (  Singleton<EnemyManager>.Instance.firstEnemy != null
		   && Singleton<EnemyManager>.Instance.firstEnemy.id == enemy.id
		   && Singleton<VarManager>.Instance.GetVar<float>(enemy.id + "_End_Count_Total") == 0) {
			_textBubble.SetTitle(Singleton<LanguageManager>.Instance.GetById("ENEMY_FIRST"));
			_textBubble.SetTexts(new string[]{Singleton<LanguageManager>.Instance.GetById("ENEMY_FIRSTDESCRIPTION")});
		} else {
			_textBubble.SetTitle(Singleton<LanguageManager>.Instance.GetById(enemy.id));
			_textBubble.SetTexts(new string[]{Singleton<LanguageManager>.Instance.GetById(enemy.id + "DESCRIPTION")});
			Singleton<VarManager>.Instance.SetVar<bool>(enemy.id + "INTRODUCTION_SHOWN", true);
		}
	} 

	private void _CheckEnemyDone()
	{
		if (_stopping && _movedOut)
		{
			Stop(true);
		}
	}
	
	private void _HandleEnd(BaseEvent evt)
	{
		Stop(false);
	}
	
	private void _HandleFeedForwardDone()
	{
		_enemy.OnFeedForwardDone -= _HandleFeedForwardDone;
		_feedForwardDone = true;
		_CheckEventStatus();
	}

	private void _HandleHeightChanged(BaseEvent evt)
	{
		_CheckEventStatus();
		_UpdateEnemyPosition();
	}

	private void _HandleBrickPlaced(BaseEvent evt)
	{
		_CheckEventStatus(true);
	}

	private void _HandleBrickSpawned(BaseEvent evt)
	{
		_CheckEventStatus();
		if (!_paused)
		{
			_CastSpell();
		}
	}

	private void _HandleBrickChanged(BaseEvent evt)
	{
		if (_readyToEnd)
		{
			_EndEvent();
		}
	}

	private void _HandleTextBubbleOpened(BaseEvent evt)
	{
		Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.OPEN_COMPLETED, _HandleTextBubbleOpened);
		FingerGestures.OnGestureEvent += _HandleTap;
		_enemy.ShowTalking();
	}

	private void _HandleTextBubbleClosed(BaseEvent evt)
	{
		Singleton<EventManager>.Instance.RemoveEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
		_enemy.OnTransformAfterIntroDone += _HandleEnemyTransformAfterIntroDone;
		_enemy.TransformAfterIntro();
	}

	private void _HandleEnemyTransformAfterIntroDone()
	{
		_enemy.OnTransformAfterIntroDone -= _HandleEnemyTransformAfterIntroDone;
		if (Singleton<BrickManager>.Instance.currentBrick != null) {
			Singleton<BrickManager>.Instance.currentBrick.GetComponent<Brick>().floating = false;
		}
		Singleton<BrickManager>.Instance.ResumeSpawn();
		Singleton<VarManager>.Instance.SetVar<bool>("PHYSICS_PAUSED", false);
		_showingIntro = false;
		_ResumeEvent();
		Singleton<EventManager>.Instance.DispatchEvent(new EnemyEvent(EnemyEvent.INTRODUCTION_STOP));
	}

	private void _HandleCastExecuteStart()
	{
		_enemy.OnCastExecuteStart -= _HandleCastExecuteStart;
		_ExecuteSpell();
	}
	
	private void _HandleCastDone()
	{
		_enemy.OnCastDone -= _HandleCastDone;
		_enemyCasting = false;
		// Once the cast count reaches the budget, the enemy laughs and the move-out handler is
		// attached; _readyToEnd makes this happen only once and makes the next brick spawn or
		// change end the event.
		if ((_castCount >= _maxCastCount) && !_readyToEnd)
		{
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.ENEMY_CAST_DONE));
			_readyToEnd = true;
			_enemy.OnMoveOutDone += _HandleMoveOutDone;
			_enemy.StartLaughing();
		}
		_CheckCastSequenceDone();
	}
	
	private void _HandleMoveOutDone()
	{
		if (OnEnemyMovedOut != null)
		{
			OnEnemyMovedOut(this);
		}
		_movedOut = true;
		_CheckEnemyDone();
	}
	
	private void _HandleTap(Gesture gesture)
	{
		// Taps on objects whose name contains "Button" are ignored so UI buttons don't dismiss the
		// bubble; the handler detaches on the first tap, so only one close is started.
		if (gesture.Selection != null && gesture.Selection.name.Contains("Button")) {
			return;
		}
		if (gesture is TapGesture)
		{
			FingerGestures.OnGestureEvent -= _HandleTap;
			_enemy.SetNormalState();
			Singleton<EventManager>.Instance.AddEventListener(TextBubbleEvent.CLOSE_COMPLETED, _HandleTextBubbleClosed);
			_textBubble.Close();
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.TAP));
		}
	}

	#region Properties

	public bool ready
	{
		get { return _ready; }
		set { _ready = value; }
	}

	protected bool _started
	{
		get { return __started; }
	}

	public Vector3 enemyPosition
	{
		get { return _enemy.transform.position; }
	}

	#endregion
}
