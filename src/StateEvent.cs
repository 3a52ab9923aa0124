/// <summary>
/// A state change event whose type name is CHANGE. It carries the new and previous state names,
/// read-only after construction, alongside optional BaseEvent data.
/// </summary>
public class StateEvent : BaseEvent {

	public static string CHANGE = "CHANGE";

	private string _stateName;
	private string _prevStateName;
	
	public StateEvent(string eventTypeIn, string stateNameIn, string prevStateNameIn, object dataIn = null): base (eventTypeIn, dataIn) {
		_stateName = stateNameIn;
		_prevStateName = prevStateNameIn;
	}

	public string stateName {
		get { return _stateName; }
	}

	public string prevStateName {
		get { return _prevStateName; }
	}
}
