/*
 * Instant pickup that spawns a coin at the pickup spot, floats it upward, and credits 250 coins to
 * both coin tallies.
 */
using System.Collections;
using UnityEngine;

public class ExtraCoinsPowerup : InstantPowerUp
{
    private int _coins = 250;

	public ExtraCoinsPowerup() : base("INSTANT_EXTRA_COINS")
    {
		_instant = true;
    }
	
	protected override bool _Execute()
	{
		GameObject coin = Singleton<ResourceManager>.Instance.InstantiateByName("COIN", _pickupPosition, null);
		
		Hashtable args = new Hashtable();
		
		args.Add("time", 0.5f);
		args.Add("y", 2);
		// iTween sends removeCoin by name to the coin when the 0.5 second rise ends, so renaming
		// that method on the coin stops the cleanup.
		args.Add("oncomplete", "removeCoin");
		args.Add("oncompletetarget", coin);
				 
		iTween.MoveAdd(coin, args);

		Singleton<VarManager>.Instance.AddToVar<int>("CoinsEarned", _coins);
        Singleton<VarManager>.Instance.AddToVar<int>("CoinsEarnedInCheckpoins", _coins);
		
		return true;
	}
	
	protected override void _DispatchUsedEvent()
	{
	}
}
