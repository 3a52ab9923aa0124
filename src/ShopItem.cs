/*
 * Base menu entry for shop items. varName is the key for the item's language text and, with
 * "DESCRIPTION" appended, for its description.
 */
using System;

[Serializable]
public class ShopItem: MenuDataItem {
		
	public ShopItem (string varNameIn, string idIn) : base(idIn) {
		varName = varNameIn;
	}
	
	public string varName;

	/// <summary>
	/// Subclasses override this to block buying; BuyableShopItem.buyable is false while it is true.
	/// </summary>
	public virtual bool locked {
		get {
			return false;
		}
	}
	
	public virtual string itemName {
		get {
			return Singleton<LanguageManager>.Instance.GetById(varName);
		}
	}

	public virtual string itemDescription {
		get {
			return Singleton<LanguageManager>.Instance.GetById(varName + "DESCRIPTION");
		}
	}

}
