/*
 * Holds the current state name and its data, and on every change, even to the same name, raises
 * StateChange with the new and previous names.
 */
using System;

public class StateMachine 
{
	public Action<StateEvent> StateChange;
	
	private string _state;
	private object _stateData;
	
	public string state 
	{
		get {return _state;} 
		// Setting state this way clears the state data.
		set {ChangeState(value, null);}
	}
	
	public object stateData 
	{ 
		get {return _stateData;} 
	}
	
	public void ChangeState(string state, object data=null)
	{
		string prevStateName = _state;
				
		_state=state;
		_stateData = data;
		
		OnStateChange(state, prevStateName, data);
	}
	
	private void OnStateChange(string stateName, string prevStateName, object data=null)
	{
		if (StateChange != null)
		{
			StateEvent stateEvent = new StateEvent(StateEvent.CHANGE, stateName, prevStateName, data);
			StateChange (stateEvent);
		}
	}
}
