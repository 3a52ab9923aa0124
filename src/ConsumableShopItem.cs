/*
 * Repeatable coin purchase whose bought count is kept in the int var named varName, optionally
 * capped by limit.
 */
using System;

[Serializable]
public class ConsumableShopItem: BuyableShopItem 
{
	public int limit {
		get;
		private set;
	}

	public int costs;
	
	public ConsumableShopItem (string varNameIn, int costsIn, int limitIn = -1, string idIn = "ConsumableShopItem"): base(varNameIn, idIn)
	{
		costs = costsIn;
		limit = limitIn;
	}

	public override int GetPrice ()
	{
		return costs;
	}

	public override void Buy ()
	{
		// A limit of -1 means unlimited. Otherwise, with limit 3, a count of 2 still buys and
		// raises the count to 3, after which buying stops.
		if(limit == -1 || limit > Singleton<VarManager>.Instance.GetVar<int>(varName)) {
			base.Buy();
		}
	}

	protected override void _PreBuy ()
	{
		base._PreBuy();
		
		// The count rises before BuyableShopItem.Buy deducts the coins.
		Singleton<VarManager>.Instance.AddToVar<int>(varName, 1);
	}
}
