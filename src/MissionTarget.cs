/// <summary>
/// One condition of a mission. Subclasses watch their var while active and report back to the
/// mission through _TargetUpdated, _TargetCompleted and _TargetFailed. The replace string is the
/// token of the mission text that GetTargetValue fills in.
/// </summary>
public class MissionTarget
{
	#region Properties
	protected Mission _parentMission;
	protected int _missionLevel;
	private string _replace;
	#endregion

	#region Constructor
	public MissionTarget(string replace)
	{
		_replace = replace;
	}
	#endregion

	#region Methods
	public virtual void Init(Mission mission)
	{
		_parentMission = mission;
	}

	public virtual void Finish()
	{
	}

	public virtual void Activate(int missionLevel)
	{
		_missionLevel = missionLevel;
	}

	public virtual void DeActivate()
	{
	}

	public virtual bool isCompleted()
	{
		return false;
	}

	public virtual bool isFailed()
	{
		return false;
	}

	public virtual int GetReplaceValue()
	{
		return 0;
	}

	public virtual int GetTargetValue()
	{
		return 0;
	}

	public string replace
	{
		get { return _replace; }
	}

	protected void _TargetUpdated()
	{
		_parentMission.HandleTargetChanged(this);
	}

	protected void _TargetCompleted()
	{
		_parentMission.HandleTargetChanged(this);
	}

	protected void _TargetFailed()
	{
		_parentMission.HandleTargetChanged(this);
	}
	#endregion
}
