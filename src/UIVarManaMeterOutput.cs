/// <summary>
/// Hands the picked var (the mana) to the ManaMeterController on the same object, which shows gains
/// and losses.
/// </summary>
public class UIVarManaMeterOutput : UIVarOutput
{
	protected override void _SetValue(float val)
	{
		GetComponent<ManaMeterController>().SetMana((int)val);
	}
}
