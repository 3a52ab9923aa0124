using System;
using UnityEngine;

/// <summary>
/// A mission row of a world's list: the mission's text, and its check once completed. Finishing it
/// hands the mission to the MissionManager; then the slot's next mission comes in, or, when the slot
/// has none (or the world levelled up and the list is rebuilt), the row reports that none is left.
/// </summary>
public class MissionRenderer : MenuItemRenderer
{
	public event Action<MissionRenderer> OnMissionAnimatedIn;
	public event Action<MissionRenderer> OnNoNewMissionAvailable;

	private const float _FINISH_TIME = 1f;

	private UILabel _label;
	private GameObject _check;
	private string _varName;
	private Mission _mission;
	private bool _leveledUp;

	public Mission mission
	{
		get { return _mission; }
	}

	protected override void _Init()
	{
		_label = WBTools.FindInChildrenByName<UILabel>(gameObject, "Label");
		_check = WBTools.FindChildByName(gameObject, "Check");
	}

	protected override void _Cleanup()
	{
		_SetMission(null);
	}

	public override void SetData(DataItem menuItem)
	{
		base.SetData(menuItem);
		_varName = ((ActiveMission)menuItem).varName;
		_SetMission(Singleton<MissionManager>.Instance.GetMissionByVarName(_varName));
	}

	/// <summary>
	/// Finishes the shown mission; instant skips the pause before the next one comes in.
	/// </summary>
	public void Finish(bool instant)
	{
		string worldId = _varName.Substring(0, _varName.IndexOf("ActiveMission"));
		int level = Singleton<VarManager>.Instance.GetVar<int>(worldId);
		Singleton<MissionManager>.Instance.FinishMission(_mission);
		_leveledUp = Singleton<VarManager>.Instance.GetVar<int>(worldId) != level;

		if (instant)
		{
			_ShowNext();
		}
		else
		{
			Invoke("_ShowNext", _FINISH_TIME);
		}
	}

	private void _ShowNext()
	{
		Mission next = Singleton<MissionManager>.Instance.GetMissionByVarName(_varName);
		if (next != null && !_leveledUp)
		{
			_SetMission(next);
			if (OnMissionAnimatedIn != null)
			{
				OnMissionAnimatedIn(this);
			}
		}
		else if (OnNoNewMissionAvailable != null)
		{
			OnNoNewMissionAvailable(this);
		}
	}

	private void _SetMission(Mission missionIn)
	{
		if (_mission != null)
		{
			_mission.Updated -= _HandleMissionUpdated;
		}
		_mission = missionIn;
		if (_mission != null)
		{
			_mission.Updated += _HandleMissionUpdated;
			_HandleMissionUpdated(_mission);
		}
	}

	private void _HandleMissionUpdated(Mission missionIn)
	{
		if (_label != null)
		{
			_label.text = missionIn.GetDescription();
		}
		if (_check != null)
		{
			_check.SetActive(missionIn.isCompleted);
		}
	}
}
