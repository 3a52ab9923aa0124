/*
 * Mission target checked once per START_GAME event: it reads a string variable and tests whether
 * the value is in a fixed set. Depending on _type, that result completes or fails the target, and
 * isCompleted returns the latest outcome.
 */
using System;
using System.Collections.Generic;

public class StringVarInSetAtStartMissionTarget : MissionTarget
{
	#region Constants
	public const string IN_SET = "IN_SET";
	public const string NOT_IN_SET = "NOT_IN_SET";
	#endregion

	#region Properties
	protected string _varName;
	protected List<string> _set;
	private string _type;
	private bool _isCompleted;
	#endregion
	
	
	#region Constructor
	public StringVarInSetAtStartMissionTarget(string varNameIn, List<string> setIn, string typeIn = IN_SET,  string replaceIn = null) : base (replaceIn)
	{
		_varName = varNameIn;
		_set = setIn;
		_type = typeIn;
	}
	#endregion

	#region Methods
	public override void Activate(int missionLevel)
	{
		base.Activate(missionLevel);
		
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, new DelegateEventHandler(_HandleStartGame));

		// Reset on activation so isCompleted reports false until the next START_GAME check.
		_isCompleted = false;
	}

	public override void DeActivate()
	{
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, new DelegateEventHandler(_HandleStartGame));
		}
	}

	private void _HandleStartGame(BaseEvent evt)
	{
		string val = Singleton<VarManager>.Instance.GetVar<string>(_varName);
		bool isInSet = _set.Contains(val);
		
		// && binds tighter than ||: NOT_IN_SET with set {a, b} and value c completes, and a type
		// that matches neither constant always fails.
		if(_type == IN_SET && isInSet || _type == NOT_IN_SET && !isInSet)
		{
			_isCompleted = true;
			_TargetCompleted();
		}
		else
		{
			_isCompleted = false;
			_TargetFailed();
		}
	}

	public override bool isCompleted()
	{
		return _isCompleted;
	}
	#endregion
}
