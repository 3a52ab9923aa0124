using System.Collections.Generic;

/// <summary>
/// The outfits, hats and masks of the shop. The selected one of each is kept by var name in the
/// saved vars SelectedOutfit, SelectedHat and SelectedMask, which CharacterWardrobe follows.
/// </summary>
public class WardrobeManager : Singleton<WardrobeManager>
{
	private List<Outfit> _outfits = new List<Outfit>();
	private List<Hat> _hats = new List<Hat>();
	private List<Mask> _masks = new List<Mask>();

	public void Init()
	{
		// The free first item of each kind is worn from the start.
		_outfits.Add(new Outfit("OUTFIT_APPRENTICE", 0));
		_outfits.Add(new Outfit("OUTFIT_ROYAL", 2500));
		_hats.Add(new Hat("HAT_POINTY", 0));
		_hats.Add(new Hat("HAT_CROWN", 4000));
		_masks.Add(new Mask("MASK_NONE", 0));
		_masks.Add(new Mask("MASK_GOGGLES", 1500, true));

		RegisterSelection("SelectedOutfit", _outfits[0].varName);
		RegisterSelection("SelectedHat", _hats[0].varName);
		RegisterSelection("SelectedMask", _masks[0].varName);
	}

	/// <summary>
	/// Registers a saved selection var holding the var name of the selected item.
	/// </summary>
	public static void RegisterSelection(string groupVarName, string defaultVarName)
	{
		Singleton<VarManager>.Instance.RegisterVar<string>(new VarData<string>(groupVarName, defaultVarName));
		Singleton<SaveDataManager>.Instance.RegisterVar(groupVarName);
		Singleton<SaveDataManager>.Instance.RegisterSaveEvent(groupVarName);
	}

	public static T GetSelected<T>(List<T> items, string groupVarName) where T : SelectableShopItem
	{
		string selected = Singleton<VarManager>.Instance.GetVar<string>(groupVarName);
		return items.Find(item => item.varName == selected);
	}

	public Outfit selectedOutfit
	{
		get { return GetSelected(_outfits, "SelectedOutfit"); }
	}

	public Hat selectedHat
	{
		get { return GetSelected(_hats, "SelectedHat"); }
	}

	public Mask selectedMask
	{
		get { return GetSelected(_masks, "SelectedMask"); }
	}

	/// <summary>
	/// Every wardrobe item, in shop order.
	/// </summary>
	public List<SelectableShopItem> items
	{
		get
		{
			List<SelectableShopItem> all = new List<SelectableShopItem>();
			all.AddRange(_outfits.ConvertAll(item => (SelectableShopItem)item));
			all.AddRange(_hats.ConvertAll(item => (SelectableShopItem)item));
			all.AddRange(_masks.ConvertAll(item => (SelectableShopItem)item));
			return all;
		}
	}
}
