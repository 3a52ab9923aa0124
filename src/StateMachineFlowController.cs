/*
 * Feeds a private StateMachine's changes into the base flow controller; callers change states
 * through the stateMachine property.
 */
using UnityEngine;

public class StateMachineFlowController : StateFlowController 
{
	private StateMachine _stateMachine;
	
	protected override void _Init()
	{
		_stateMachine = new StateMachine();
		_stateMachine.StateChange += _HandleStateChange;
	}
	
	protected override void _Cleanup()
	{
		base._Cleanup();
		
		if (_stateMachine != null)
		{
			_stateMachine.StateChange -= _HandleStateChange;
		}
	}
	
	public StateMachine stateMachine
	{
		get {return _stateMachine;}
	}
	

}
