/*
 * Global state machine whose changes are rebroadcast as StateEvents through EventManager, where
 * StateManagerFlowController instances pick them up. Init must run before state or ChangeState is
 * used.
 */
using UnityEngine;

public class StateManager : Singleton<StateManager>
{
	public const string START = "START";
	public const string MAIN = "MAIN";
	public const string INTRO = "INTRO";
	public const string GAME = "GAME";

	private StateMachine _stateMachine;
	private string _state;
		
	void Start () 
	{
		// Kept across scene loads so the state machine persists.
		DontDestroyOnLoad(transform.gameObject);
	}

	public void Init ()
	{
		_stateMachine = new StateMachine();
		_stateMachine.StateChange += _HandleStateChange;
	}

	
	public string  state 
	{
		get {return _stateMachine.state;} 
		set {_stateMachine.state = value;}
	}
	
	public void ChangeState (string state, object data) 
	{
		_stateMachine.ChangeState(state, data);
	}

	private void _HandleStateChange (StateEvent evt)
	{
		Singleton<EventManager>.Instance.DispatchEvent(evt);
	}

}
