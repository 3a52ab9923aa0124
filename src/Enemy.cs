/*
 * A flow controller for one in-game enemy event. _Init registers seven named state controllers and
 * derives the enemy level from vars. Init subscribes to game over and game end, announces the
 * event with the picked var, and enters FEED_FORWARD. Either end event forces STOPPING. Cleanup
 * clears the state, drops the listeners and cleans the shared state. The state controllers report
 * back through OnMovedOut and OnDone, which raise the MovedOut and Done callbacks.
 */
using UnityEngine;
using System;

public class Enemy : StateMachineFlowController
{
	public Action<Enemy> MovedOut;
	public Action<Enemy> Done;
	
	[HideInInspector] public float eventHeight;
	
	[HideInInspector] public EnemyData enemyData;
	
	[HideInInspector] public int level = 1;
	
	/// <summary>
	/// Set equal to level in _Init.
	/// </summary>
	protected int _maxCastCount;

	// Picks one from the active vars
	public VarPicker varPicker = new VarPicker();
																
	protected override void _Init ()
	{
		base._Init ();
		_InitSharedStateData ();

		// add state controllers
		AddStateController( "FEED_FORWARD", gameObject.AddComponent<EnemyFeedForwardStateController>() );
		AddStateController( "WAIT_TO_START", gameObject.AddComponent<EnemyWaitingToStartStateController>() );
		AddStateController( "INTRODUCTION", gameObject.AddComponent<EnemyIntroductionStateController>() );
		AddStateController( "WAIT_TO_CAST", gameObject.AddComponent<EnemyWaitingToCastStateController>() );
		AddStateController( "MOVE_OUT", gameObject.AddComponent<EnemyMoveOutStateController>() );
		AddStateController( "STOPPING", gameObject.AddComponent<EnemyStoppingStateController>() );
		AddStateController( "ZAPPED", gameObject.AddComponent<EnemyZappedStateController>() );

		// Level is EnemyBaseLevel plus the "_Count" var for the picked var, plus 1. For example,
		// base 0 and count 2 give level 3, and therefore three maximum casts.
		level = Singleton<VarManager>.Instance.GetVar<int>("EnemyBaseLevel") + Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected+"_Count") + 1;
		_maxCastCount = level;
		
	}
	
	/// <summary>
	/// An override must still create an EnemySharedStateData, because Cleanup reaches it through an
	/// as-cast that yields null for any other type.
	/// </summary>
	virtual protected void _InitSharedStateData() {
		_sharedStateData = new EnemySharedStateData();
	}
	
	/// <summary>
	/// Must run after _Init, because it starts the state machine with the controllers that _Init
	/// registered.
	/// </summary>
	public void Init() {
	
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleEnd);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME, _HandleEnd);
		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.INGAME_EVENT_STARTED, varPicker.selected));
		
		// Start the process.

		stateMachine.state = "FEED_FORWARD";		
	}
	
	// state is first set to null to signal to the state controller that it shouldn't move anywhere during the following cleanup
	virtual public void Cleanup(bool natural = true) {
		state = null;
		_RemoveEventListeners ();
		// The natural flag is passed unchanged to the shared state's cleanup.
		_enemySharedState.Cleanup(natural);
	}
	
	void OnDestroy() {
		// Also unsubscribes here, so an enemy destroyed without Cleanup does not leave its
		// handlers registered.
		_RemoveEventListeners ();
	}
	
	private void _RemoveEventListeners() {
		if (Singleton<EventManager>.exists) {
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleEnd);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.END_GAME, _HandleEnd);
		}
	}
	
	public void ChangeState(string state, object data = null) {
		stateMachine.ChangeState(state, data);
	}
	
	public void OnMovedOut() {
		if(MovedOut != null) {
			MovedOut(this);	
		}
	}
	
	public void OnDone() {
		if(Done != null) {
			Done(this);	
		}
	}
	
	// should be called from an enemy zapp brick
	public void Zapp() {
		state = "ZAPPED";	
	}
	
	//------------
	// Event handling
	//------------
	void _HandleEnd(BaseEvent evt) {
		// Passes false as the data object for the STOPPING state.
		ChangeState("STOPPING", false);
	}
	
	
	//---------
	// get/set
	//---------
	
	public string state {
		get {
			return stateMachine.state;
		}
		
		set {
			// Setting the state always passes null data. Zapp and Cleanup use this path.
			ChangeState(value, null);
		}
	}
	
	public int maxCastCount {
		get {
			return _maxCastCount;
		}
	}
	
	public string selectedVar {
		get {
			return varPicker.selected;
		}
	}
	
	public Vector3 enemyPosition {
		get {
			// Requires the active state controller to be an EnemyStateController, because the
			// as-cast otherwise gives null.
			return (_stateController as EnemyStateController).enemyPosition;
		}
	}
	
	EnemySharedStateData _enemySharedState {
		get {
			return _sharedStateData as EnemySharedStateData;
		}
	}
	
	
}
