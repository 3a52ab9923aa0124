using System;

/// <summary>
/// A staff the wizard can hold; the selected one is kept in SelectedStaff.
/// </summary>
[Serializable]
public class Staff : SelectableShopItem
{
	public Staff(string varNameIn, int priceIn) : base(varNameIn, priceIn, "SelectedStaff", "SelectableShopItem")
	{
	}
}
