/*
 * Instant pickup that adds one mana without passing MaxMana. It is offered only when mana is 1 or
 * less and the unlock objective is completed.
 */
using UnityEngine;

public class ExtraManaPowerup : InstantPowerUp
{
	private const int _MANA_INCREASE = 1;
	
	/// <summary>
	/// Objective whose isCompleted flag gates availability.
	/// </summary>
	private ObjectivePowerUpsUnlocked _powerupsUnlockedTarget;
		
	public ExtraManaPowerup() : base("INSTANT_EXTRA_MANA")
    {
		_instant = true;
		_powerupsUnlockedTarget = new ObjectivePowerUpsUnlocked(1, null); // consumables and permanents
    }
	
	protected override bool _Execute()
	{
		// nothing to do if mana max already reached
		if ( Singleton<VarManager>.Instance.GetVar<int>( "Mana" ) == Singleton<VarManager>.Instance.GetVar<int>( "MaxMana" ) )
		{
			return true;
		}

		int newManaAmount = _MANA_INCREASE;
		
		// Clamps the gain to the room left. With Mana 6 and MaxMana 5 the gain becomes -1 and the
		// check below skips it, so only a positive gain is applied and announced.
		if ( Singleton<VarManager>.Instance.GetVar<int>( "Mana" ) + newManaAmount > Singleton<VarManager>.Instance.GetVar<int>( "MaxMana" ) )
		{
			newManaAmount = Singleton<VarManager>.Instance.GetVar<int>( "MaxMana" ) - Singleton<VarManager>.Instance.GetVar<int>( "Mana" );
		}

		if ( newManaAmount > 0 )
		{
			Singleton<VarManager>.Instance.AddToVar<int>("Mana", newManaAmount);
			Singleton<EventManager>.Instance.DispatchEvent(new PowerUpEvent(PowerUpEvent.EXTRA_MANA, null));
		}
		
		return true;
	}
	
	protected override void _DispatchUsedEvent()
	{
	}
	
	protected override bool _GetIsAvailable()
	{
		return Singleton<VarManager>.Instance.GetVar<int>( "Mana" ) <= _MANA_INCREASE && _powerupsUnlockedTarget.isCompleted;
	}
}
