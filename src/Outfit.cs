using System;

/// <summary>
/// An outfit the wizard can wear; the selected one is kept in SelectedOutfit.
/// </summary>
[Serializable]
public class Outfit : SelectableShopItem
{
	public Outfit(string varNameIn, int priceIn) : base(varNameIn, priceIn, "SelectedOutfit", "SelectableShopItem")
	{
	}
}
