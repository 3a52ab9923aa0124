/*
 * Runs a set of StateController objects keyed by state name. When a StateEvent reaches
 * _HandleStateChange, it switches the current controller, and it updates that controller every
 * frame. A controller may be registered under several names; it is disabled and enabled only when
 * a change moves to a different controller object. Subclasses supply the event source in _Init,
 * which runs from Awake, and undo it in _Cleanup, which runs from OnDestroy and destroys every
 * registered controller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StateFlowController : MonoBehaviour 
{
	public Action<StateEvent> StateChanged;
	
	protected SharedStateData _sharedStateData;
	private StateController _currentStateController = null;
	private Dictionary<string,StateController> _stateControllers = new Dictionary<string,StateController>();
	
	protected StateController _stateController {get {return _currentStateController;}}
		
	void Awake ()
	{
		_Init();
	}

	protected virtual void _Init()
	{
	}
	
	void OnDestroy ()
	{
		_Cleanup();
	}
	
	protected virtual void _Cleanup()
	{
		if(_currentStateController != null)
		{
			_currentStateController.Disable(null);
			_currentStateController = null;
		}
		
		foreach(StateController stateController in _stateControllers.Values)
		{
			Destroy(stateController);
		}
		
		_stateControllers = null;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_currentStateController != null)
		{
			_currentStateController.UpdateController();
		}
		
		_UpdateController();
	}
	
	protected virtual void _UpdateController()
	{
	}
	
	protected virtual void AddStateController(string state, StateController stateController)
	{
		// A different controller already under this name is removed, and destroyed if no other
		// name uses it; re-adding the same controller keeps it.
		if (_stateControllers.ContainsKey(state) && _stateControllers[state] != stateController)
		{
			RemoveStateController(state);
		}
		
		_stateControllers[state] = stateController;
		
		stateController.stateFlowController = this;
		// Shared data is handed over as it is at registration time, so _sharedStateData must be
		// set before controllers are added.
		stateController.sharedData = _sharedStateData;
	}
	
	protected virtual void RemoveStateController(string state)
	{
		StateController controller = _stateControllers[state];
		_stateControllers.Remove(state);
		// A controller still registered under another state stays.
		if (!_stateControllers.ContainsValue(controller)) Destroy(controller);
	}
	
	protected void AddStateController(string[] states, StateController stateController)
	{
		foreach(string state in states)
		{
			AddStateController(state, stateController);
		}
	}
	
	private void _OnStateChanged(StateEvent stateEvent)
	{		
		if (StateChanged != null)
		{
			StateChanged(stateEvent);
		}
	}
	
	protected void _HandleStateChange(BaseEvent evt)
	{
		StateEvent stateEvent = (StateEvent)evt;
		
		_OnStateChanged(stateEvent);
		
		StateController prevStateController = _currentStateController;
		
		
		
		// A null or unregistered state name leaves no current controller.
		if (stateEvent.stateName != null && _stateControllers.ContainsKey(stateEvent.stateName))
		{
			_currentStateController = _stateControllers[stateEvent.stateName];
		}
		else 
		{
			_currentStateController = null;
		}
		
		// Disable runs before Enable, and both are skipped when the old and new names map to the
		// same controller.
		if (prevStateController != null && prevStateController != _currentStateController) 
		{	
			prevStateController.Disable(stateEvent.prevStateName);
		}
		
		if (_currentStateController != null && _currentStateController != prevStateController)
		{
			_currentStateController.Enable(stateEvent.prevStateName, evt.data);
		}
	}
}
