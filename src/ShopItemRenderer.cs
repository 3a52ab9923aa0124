using UnityEngine;

/// <summary>
/// A shop item in the shop's menu: its name and price (or count), and a button that selects a
/// bought item, buys an affordable one, or opens the InsufficientCoins popup.
/// </summary>
public class ShopItemRenderer : MenuItemRenderer
{
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UIButtonDelegate button;

	protected override void _Init()
	{
		button.OnClickEvent += _HandleClick;
	}

	protected override void _Cleanup()
	{
		button.OnClickEvent -= _HandleClick;
	}

	public override void SetData(DataItem menuItem)
	{
		base.SetData(menuItem);
		// Named after its item, so each item of the list can be told apart.
		gameObject.name = ((ShopItem)menuItem).varName;
		UpdateLabels();
	}

	public void UpdateLabels()
	{
		BuyableShopItem item = (BuyableShopItem)_menuItem;
		SelectableShopItem selectable = item as SelectableShopItem;
		ConsumableShopItem consumable = item as ConsumableShopItem;

		if (item is MissionUnlockShopItem)
		{
			nameLabel.text = Singleton<MissionManager>.Instance.GetMissionByVarName(item.varName).GetDescription();
		}
		else if (consumable != null)
		{
			nameLabel.text = item.itemName + " " + Singleton<VarManager>.Instance.GetVar<int>(item.varName) + "/" + consumable.limit;
		}
		else
		{
			nameLabel.text = item.itemName;
		}

		if (selectable != null && selectable.bought)
		{
			priceLabel.text = LanguageManager.Gets(selectable.equipped ? "SHOP_SELECTED" : "SHOP_SELECT");
		}
		else
		{
			priceLabel.text = item.GetPrice().ToString();
		}
	}

	private void _HandleClick(BaseEvent evt)
	{
		BuyableShopItem item = (BuyableShopItem)_menuItem;
		SelectableShopItem selectable = item as SelectableShopItem;
		item.Select();

		if (selectable != null && selectable.bought)
		{
			Singleton<VarManager>.Instance.SetVar<string>(selectable.groupVarName, selectable.varName);
		}
		else if (item.availableToBuy && !item.buyable)
		{
			Singleton<PopupManager>.Instance.openPopup("InsufficientCoins");
		}
		else if (item.availableToBuy)
		{
			int coins = Singleton<VarManager>.Instance.GetVar<int>("Coins");
			item.Buy();
			if (Singleton<VarManager>.Instance.GetVar<int>("Coins") != coins)
			{
				GetComponent<BoughtHighlight>().ShowBoughtHighlight();
			}
		}

		// A selection changes the other items of its group too.
		foreach (ShopItemRenderer itemRenderer in transform.parent.GetComponentsInChildren<ShopItemRenderer>())
		{
			itemRenderer.UpdateLabels();
		}
	}
}
