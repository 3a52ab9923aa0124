using System;
using System.Collections.Generic;

/// <summary>
/// A mission of a world: its targets are checked at the world's level. It completes when every
/// target is met at once and fails for the rest of the round when one target fails. Completion is
/// kept (saved) until the mission is finished on the MISSION_UPDATE screen; the number of levels it
/// was finished for and the rounds played while it is active are saved too.
/// </summary>
public class Mission
{
	#region Properties
	private string _id;
	private string _textId;
	private int _missionValue;
	private List<MissionTarget> _targets;
	private bool _active;
	private bool _failed;
	private int _level;

	public event Action<Mission> Updated;
	#endregion

	#region Constructor
	public Mission(string idIn, string textIdIn, int missionValueIn, params MissionTarget[] targetsIn)
	{
		_id = idIn;
		_textId = textIdIn;
		_missionValue = missionValueIn;
		_targets = new List<MissionTarget>(targetsIn);
	}
	#endregion

	#region Methods
	public void Init()
	{
		Singleton<VarManager>.Instance.RegisterVar<bool>(new VarData<bool>(_id + "Completed", false));
		Singleton<SaveDataManager>.Instance.RegisterVar(_id + "Completed");
		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>(_id + "Finished", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar(_id + "Finished");
		Singleton<VarManager>.Instance.RegisterVar<int>(new VarData<int>(_id + "GamesActive", 0));
		Singleton<SaveDataManager>.Instance.RegisterVar(_id + "GamesActive");

		foreach (MissionTarget target in _targets)
		{
			target.Init(this);
		}
	}

	public void Activate(int level)
	{
		if (_active)
		{
			DeActivate();
		}
		_active = true;
		_failed = false;
		_level = level;
		foreach (MissionTarget target in _targets)
		{
			target.Activate(level);
		}
	}

	public void DeActivate()
	{
		_active = false;
		foreach (MissionTarget target in _targets)
		{
			target.DeActivate();
		}
	}

	/// <summary>
	/// A round starts (its vars already reset): the mission is no longer failed, and one more round
	/// is played while it is active.
	/// </summary>
	public void StartRound()
	{
		_failed = false;
		Singleton<VarManager>.Instance.AddToVar<int>(_id + "GamesActive", 1);
	}

	/// <summary>
	/// Done for this level: reported to the analytics with the rounds it was active, the mission
	/// stops watching its vars until it is activated again.
	/// </summary>
	public void Finish()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new MissionEvent(MissionEvent.ANALYTICS_COMPLETED, this));
		DeActivate();
		foreach (MissionTarget target in _targets)
		{
			target.Finish();
		}
		Singleton<VarManager>.Instance.SetVar<bool>(_id + "Completed", false);
		Singleton<VarManager>.Instance.SetVar<int>(_id + "Finished", _level + 1);
		Singleton<VarManager>.Instance.SetVar<int>(_id + "GamesActive", 0);
	}

	/// <summary>
	/// Marks the mission completed without its targets being met (the paid skip).
	/// </summary>
	public void ForceComplete()
	{
		_Complete();
	}

	public void HandleTargetChanged(MissionTarget target)
	{
		if (!_active || isCompleted || _failed)
		{
			return;
		}

		if (_targets.Exists(t => t.isFailed()))
		{
			_failed = true;
			Singleton<EventManager>.Instance.DispatchEvent(new MissionEvent(MissionEvent.FAILED, this));
		}
		else if (_targets.TrueForAll(t => t.isCompleted()))
		{
			_Complete();
		}
		else if (Updated != null)
		{
			Updated(this);
		}
	}

	/// <summary>
	/// The mission text with each target's token replaced by its target value.
	/// </summary>
	public string GetDescription()
	{
		string text = LanguageManager.Gets(_textId);
		foreach (MissionTarget target in _targets)
		{
			if (!string.IsNullOrEmpty(target.replace))
			{
				text = text.Replace(target.replace, target.GetTargetValue().ToString());
			}
		}
		return text;
	}

	private void _Complete()
	{
		Singleton<VarManager>.Instance.SetVar<bool>(_id + "Completed", true);
		Singleton<EventManager>.Instance.DispatchEvent(new MissionEvent(MissionEvent.COMPLETED, this));
		if (Updated != null)
		{
			Updated(this);
		}
	}

	public string id { get { return _id; } }
	public int missionValue { get { return _missionValue; } }
	public List<MissionTarget> targets { get { return _targets; } }
	public bool isActive { get { return _active; } }
	public int level { get { return _level; } }
	public bool isFailed { get { return _failed; } }
	public bool isCompleted { get { return Singleton<VarManager>.Instance.GetVar<bool>(_id + "Completed"); } }
	public int finishedLevels { get { return Singleton<VarManager>.Instance.GetVar<int>(_id + "Finished"); } }
	#endregion
}
