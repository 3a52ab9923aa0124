/*
 * One-time purchase item whose ownership is a saved bool var named varName. Items share a group
 * string var that holds the varName of the equipped member.
 */
using System;

[Serializable]
public class SelectableShopItem: BuyableShopItem {
	private int _price;
	private string _groupVarName;
	private bool _isInAppPurchaseItem;

	public SelectableShopItem (string varNameIn, int priceIn, string groupVarNameIn, string idIn, bool isInAppPurchaseItemIn = false): base (varNameIn, idIn) 
	{
		_price = priceIn;
		_groupVarName = groupVarNameIn;
		_isInAppPurchaseItem = isInAppPurchaseItemIn;

		// Free items that are not in-app purchases start owned; a free in-app purchase item does
		// not.
		bool isBought = _price == 0 && !isInAppPurchaseItemIn;
		Singleton<VarManager>.Instance.RegisterVar<bool>(new VarData<bool>(varNameIn, isBought));
		Singleton<SaveDataManager>.Instance.RegisterVar(varNameIn);
	}

	public string groupVarName {
		get {
			return _groupVarName;
		}
	}

	public bool isInAppPurchaseItem {
		get {
			return _isInAppPurchaseItem;
		}
	}	
	
	public bool equipped {
		get {
			// True when the group var holds this item's varName.
			return Singleton<VarManager>.Instance.GetVar<string>(groupVarName) == varName;
		}
	}

	public override bool bought {
		get {
			return Singleton<VarManager>.Instance.GetVar<bool>(varName);
		}
	}

	protected override void _PreBuy ()
	{
		base._PreBuy ();
		// Ownership is set before BuyableShopItem.Buy deducts the coins.
		Singleton<VarManager>.Instance.SetVar<bool>(varName, true);
	}

	public override int GetPrice ()
	{
		// Owned items report -1, so availableToBuy turns false while available stays true through
		// bought.
		return (bought) ? -1 : _price;
	}
}
