using System;

/// <summary>
/// A hat the wizard can wear; the selected one is kept in SelectedHat.
/// </summary>
[Serializable]
public class Hat : SelectableShopItem
{
	public Hat(string varNameIn, int priceIn) : base(varNameIn, priceIn, "SelectedHat", "SelectableShopItem")
	{
	}
}
