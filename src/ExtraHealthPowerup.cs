/*
 * Instant pickup that adds one health point and announces an extra life. It is offered only while
 * health is below its maximum and UpgradableHealth is at least 2.
 */
using UnityEngine;

public class ExtraHealthPowerup : InstantPowerUp
{
	public ExtraHealthPowerup() : base("INSTANT_EXTRA_HEALTH")
    {
		 _instant = true;
    }
	
	protected override bool _Execute()
	{
		// At full health the pickup still reports success, but it changes nothing and sends no
		// event.
		if ( Singleton<VarManager>.Instance.GetVar<int>( "Health" ) == Singleton<VarManager>.Instance.GetVar<int>( "MaxHealth" ) )
		{
			return true;
		}

		Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.EXTRA_LIFE, null));
        Singleton<VarManager>.Instance.AddToVar<int>("Health", 1);
		
		return true;
	}
	
	protected override void _DispatchUsedEvent()
	{
	}
	
	protected override bool _GetIsAvailable()
	{
		return Singleton<VarManager>.Instance.GetVar<int>( "UpgradableHealth" ) >= 2 && Singleton<VarManager>.Instance.GetVar<int>( "Health" ) < Singleton<VarManager>.Instance.GetVar<int>( "MaxHealth" );
	}
}
