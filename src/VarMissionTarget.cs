/*
 * Mission target that compares a numeric variable against a per-level threshold taken from
 * _targets. It listens for the event named after the variable. HIGHER_THAN_OR_EQUAL completes when
 * the value reaches the threshold, while the two lower types only report failure, leaving success
 * to isCompleted. In relative mode the value is measured from a baseline stored under mission id
 * plus variable name, which Finish clears.
 */
using UnityEngine;

public class VarMissionTarget : MissionTarget
{
	#region Constants
	public const string HIGHER_THAN_OR_EQUAL = "HIGHER_THAN_OR_EQUAL";
	public const string LOWER_THAN = "LOWER_THAN";
	public const string LOWER_THAN_OR_EQUAL = "LOWER_THAN_OR_EQUAL";
	#endregion
	
	#region Properties
	protected string _varName;
	protected float[] _targets;
	private string _type;
	protected bool _relative;
	#endregion
	
	#region Constructor
	public VarMissionTarget(
		string varNameIn, 
		float[] targetsIn, 
		string typeIn = HIGHER_THAN_OR_EQUAL, 
		bool relativeIn = false,
		string replaceIn = null
		) : base (replaceIn)
	{
		_varName = varNameIn;
		_targets = targetsIn;
		_type = typeIn;
		_relative = relativeIn;
	}
	#endregion
	
	#region Methods
	public override void Init(Mission mission)
	{
		base.Init(mission);
		if(_relative)
		{
			// -1 marks that no baseline has been captured yet; Activate tests for it and Finish
			// sets it.
			Singleton<VarManager>.Instance.RegisterVar<float>(new VarData<float>(_parentMission.id + _varName, -1));
			Singleton<SaveDataManager>.Instance.RegisterVar(_parentMission.id + _varName);
		}
	}

	public override void Finish()
	{
		if(_relative)
		{
			// Clearing to -1 makes the next Activate take a fresh baseline from the current value.
			_relativeValue = -1;
		}
	}

	public override void Activate(int missionLevel)
	{
		base.Activate(missionLevel);

		Singleton<EventManager>.Instance.AddEventListener(_varName, new DelegateEventHandler(_HandleVarChange));
		
		// A baseline that is already stored is kept, so reactivating the mission does not reset
		// progress.
		if(_relative && _relativeValue == -1)
		{
			_relativeValue = Singleton<VarManager>.Instance.GetVarFloat(_varName);
		}
	}

	public override void DeActivate()
	{
		if(Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(_varName, new DelegateEventHandler(_HandleVarChange));
		}
	}

	private void _HandleVarChange(BaseEvent evt)
	{
		float var = Singleton<VarManager>.Instance.GetVarFloat(_varName);
		
		// Before a baseline exists the raw value is used; with baseline 40 and value 55, the
		// progress is 15.
		if(_relative && _relativeValue >= 0)
		{
			var -= _relativeValue;
		}
		
		_TargetUpdated();
		
		// For example, with threshold 5, LOWER_THAN fails at value 5, while LOWER_THAN_OR_EQUAL
		// fails only above 5.
		if(_type == HIGHER_THAN_OR_EQUAL && var >= _targets[_missionTargetIndex])
		{
			_TargetCompleted();
		}
		else if(_type == LOWER_THAN_OR_EQUAL && var > _targets[_missionTargetIndex])
		{
			_TargetFailed();
		}
		else if(_type == LOWER_THAN && var >= _targets[_missionTargetIndex])
		{
			_TargetFailed();
		}
	}

	public override bool isCompleted()
	{
		float var = Singleton<VarManager>.Instance.GetVarFloat(_varName);
		if(_relative)
		{
			var -= _relativeValue;
		}
		if(_type == HIGHER_THAN_OR_EQUAL)
		{
		 	return var >= _targets[_missionTargetIndex];
		}
		else if(_type == LOWER_THAN_OR_EQUAL)
		{
		 	return var <= _targets[_missionTargetIndex];
		}
		else if(_type == LOWER_THAN)
		{
			return var < _targets[_missionTargetIndex];
		}
		return false;
	}
	
	public override bool isFailed()
	{
		float var = Singleton<VarManager>.Instance.GetVarFloat(_varName);
		if(_relative)
		{
			var -= _relativeValue;
		}
		if(_type == LOWER_THAN_OR_EQUAL && var > _targets[_missionTargetIndex])
		{
		 	return true;
		}
		else if(_type == LOWER_THAN && var >= _targets[_missionTargetIndex])
		{
			return true;
		}
	 	return false;
	}
		
	protected float _relativeValue
	{
		get
		{
			return Singleton<VarManager>.Instance.GetVar<float>(_parentMission.id + _varName);
		}
		set
		{
			Singleton<VarManager>.Instance.SetVar<float>(_parentMission.id + _varName, value);
		}
	}
	
	public override int GetReplaceValue()
	{
		if(_relative)
		{
			// Relative mode returns what remains: threshold 20, baseline 40 and value 55 give 20 -
			// 15 = 5; otherwise the current value is returned, truncated toward zero.
			return (int)(_targets[_missionTargetIndex] - (Singleton<VarManager>.Instance.GetVarFloat(_varName) - _relativeValue));	
		}	
		else 
		{
			return (int)Singleton<VarManager>.Instance.GetVarFloat(_varName);
		}	
	}
	
	public override int GetTargetValue()
	{
		return (int)_targets[_missionTargetIndex];	
	}

	protected int _missionTargetIndex
	{
		get
		{
			// Levels past the last threshold reuse it: with three targets, level 5 gives index
			// min(5, 2) = 2.
			return Mathf.Min(_missionLevel, _targets.Length - 1);
		}
	}

	public string varName
	{
		get
		{
			return _varName;
		}
	}
	#endregion
}
