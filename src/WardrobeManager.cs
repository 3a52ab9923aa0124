/// <summary>
/// The wizard's wardrobe: the selected outfit, hat and mask, kept in saved vars that the character
/// follows. (Minimal: the items themselves come with the shop.)
/// </summary>
public class WardrobeManager : Singleton<WardrobeManager>
{
	public void Init()
	{
		foreach (string varName in new string[] { "SelectedOutfit", "SelectedHat", "SelectedMask" })
		{
			Singleton<VarManager>.Instance.RegisterVar<string>(new VarData<string>(varName, varName.Substring("Selected".Length).ToUpper() + "_DEFAULT"));
			Singleton<SaveDataManager>.Instance.RegisterVar(varName);
		}
	}
}
