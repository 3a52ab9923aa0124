/// <summary>
/// Mission target that completes when a named string variable exactly equals a fixed target string.
/// Activate listens for the event named after the variable. Each such event reports an update and
/// then completion on an ordinal match. isCompleted re-reads the variable on every call, and this
/// class never calls _TargetFailed.
/// </summary>
public class StringVarMissionTarget : MissionTarget
{
	#region Constants
	public const string HIGHER_THAN = "HIGHER_THAN";
	public const string LOWER_THAN = "LOWER_THAN";
	#endregion
	
	#region Properties
	private string _varName;
	private string _target;
	#endregion
	
	#region Constructor
	public StringVarMissionTarget(string varNameIn, string targetIn, string replaceIn = null) : base (replaceIn)
	{
		_varName = varNameIn;
		_target = targetIn;
	}
	#endregion
	
	#region Methods
	public override void Activate(int missionLevel)
	{
		Singleton<EventManager>.Instance.AddEventListener(_varName, new DelegateEventHandler(_HandleVarChange));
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
		_TargetUpdated();
		if(_target == Singleton<VarManager>.Instance.GetVarString(_varName))
		{
			_TargetCompleted();
		}
	}

	public override bool isCompleted()
	{
		return _target == Singleton<VarManager>.Instance.GetVarString(_varName);
	}
	#endregion
}
