using System;

[Serializable]
public class MissionUnlockShopItem: BuyableShopItem
{
	public MissionUnlockShopItem (string varNameIn, string idIn = "MissionUnlockShopItem"): base(varNameIn, idIn)
	{
		
	}
	
	/// <summary>
	/// Price is the mission's value times 5000; an unknown or completed mission costs 0 and so is not for sale.
	/// </summary>
	public override int GetPrice ()
	{
		Mission mission = Singleton<MissionManager>.Instance.GetMissionByVarName(varName);
		if (mission == null || mission.isCompleted)
		{
			return 0;
		}
		return mission.missionValue * 5000;
	}
	
	/// <summary>
	/// Buying completes the mission straight away.
	/// </summary>
	protected override void _PostBuy ()
	{
		base._PostBuy();

		Mission mission = Singleton<MissionManager>.Instance.GetMissionByVarName(varName);
		if (mission != null)
		{
			Singleton<MissionManager>.Instance.ForceFinishMission(mission);
		}
	}
}
