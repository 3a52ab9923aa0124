/*
 * Base for shop items paid in coins. Each item registers a saved "seen" flag under its varName
 * plus "_SEEN". Buy checks the coin balance, then runs _PreBuy, moves the price from "Coins" to
 * "CoinsSpent", and runs _PostBuy, so subclasses hook in before and after the deduction. Price,
 * ownership and lock state come from overridable members.
 */
using System;
using UnityEngine;

[Serializable]
public class BuyableShopItem: ShopItem 
{
	public static string SEEN = "_SEEN";


	public BuyableShopItem (string varNameIn, string idIn): base(varNameIn, idIn) 
	{
		Singleton<VarManager>.Instance.RegisterVar<bool>(new VarData<bool>(varName + SEEN, false));
		Singleton<SaveDataManager>.Instance.RegisterVar(varName + SEEN);
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent(varName + SEEN);
	}

	public void Select ()
	{
		// Only items that are currently buyable or already owned get marked as seen.
		if(available) {
			Singleton<VarManager>.Instance.SetVar<bool>(varName + SEEN, true);
		}
	}

	public virtual void Buy ()
	{
		int price = GetPrice();
		// A balance equal to the price is enough; with less, nothing happens and no event is sent.
		if(Singleton<VarManager>.Instance.GetVar<int>("Coins") >= price) {
			_PreBuy();
			Singleton<VarManager>.Instance.AddToVar<int>("Coins", -price);
			Singleton<VarManager>.Instance.AddToVar<int>("CoinsSpent", price);
			_PostBuy();
		}
	}

	/// <summary>
	/// Runs before coins are deducted, so the purchase event carries the price and varName while
	/// the balance is still unchanged.
	/// </summary>
	protected virtual void _PreBuy ()
	{
		Singleton<EventManager>.Instance.DispatchEvent(new ShopEvent(ShopEvent.PURCHASE, "Coins", GetPrice().ToString(), varName));
	}

	protected virtual void _PostBuy ()
	{
	}

	public virtual int GetPrice ()
	{
		return 0;
	}

	/// <summary>
	/// True when the item is for sale and affordable, or already owned: a price of 100 with 80
	/// coins is unavailable unless bought.
	/// </summary>
	public bool available {
		get {
			return (availableToBuy && buyable) || bought;
		}
	}

	public virtual bool availableToBuy {
		get {
			// A price of zero or below, as the base GetPrice returns, means not for sale.
			return GetPrice() > 0;
		}
	}

	public bool buyable {
		get {
			return GetPrice() <= Singleton<VarManager>.Instance.GetVar<int>("Coins") && !locked;
		}
	}

	public virtual bool bought {
		get {
			return false;
		}
	}

	public bool seen {
		get {
			return Singleton<VarManager>.Instance.GetVar<bool>(varName + SEEN);
		}
	}
}
