/*
 * An enemy data item with an optional unlock requirement. The constructor registers a bool var
 * named by the enemy id plus INTRODUCTION_SHOWN, defaulting to false, and registers it with the
 * save manager for storage and save events. With no unlock var the enemy is unlocked; otherwise
 * the var's float value must reach the threshold.
 */
using UnityEngine;

public class EnemyData : DataItem {

	public const string EVENT_NAME = "EVENT_NAME";
	public const string INTRODUCTION_SHOWN = "INTRODUCTION_SHOWN";
	
	public EnemyData(string enemyIdIn, string unlockVarNameIn = null, int unlockVarValueIn = 0) : base(enemyIdIn) {
		unlockVarName = unlockVarNameIn;
		unlockVarValue = unlockVarValueIn;
		Singleton<VarManager>.Instance.RegisterVar<bool>( new VarData<bool>(enemyIdIn + INTRODUCTION_SHOWN, false) );
		Singleton<SaveDataManager>.Instance.RegisterVar(enemyIdIn + INTRODUCTION_SHOWN);
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent(enemyIdIn + INTRODUCTION_SHOWN);
	}
	
	public string unlockVarName {
		get;
			private set;
	}
	public int unlockVarValue {
		get;
			private set;
	}
	public bool unlocked {
		get {
			if( unlockVarName == null ) {
				return true;
			}
			// Inclusive comparison. For example, a var at 5 with unlockVarValue 5 is unlocked.
			return Singleton<VarManager>.Instance.GetVarFloat( unlockVarName ) >= unlockVarValue;
		}
	}
}
