using System;

/// <summary>
/// A mask the wizard can wear; the selected one is kept in SelectedMask. Some masks are drawn in
/// front of the hat.
/// </summary>
[Serializable]
public class Mask : SelectableShopItem
{
	private bool _inFrontOfHat;

	public Mask(string varNameIn, int priceIn, bool inFrontOfHatIn = false) : base(varNameIn, priceIn, "SelectedMask", "SelectableShopItem")
	{
		_inFrontOfHat = inFrontOfHatIn;
	}

	public bool inFrontOfHat
	{
		get { return _inFrontOfHat; }
	}
}
