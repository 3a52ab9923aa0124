using UnityEngine;

/// <summary>
/// A boost button that uses its perk when clicked; a click with no charges (mana) left makes the
/// mana meter flash.
/// </summary>
public class UIPerkButton : MonoBehaviour
{
	public Perk perk;

	protected virtual void OnClick()
	{
		if (Singleton<VarManager>.Instance.GetVar<int>(perk.varPicker.selected) == 0) {
			Singleton<EventManager>.Instance.DispatchEvent(new GameEvent(GameEvent.USE_DEPLETED_MANA));
		}
		perk.UsePerk();
	}
}
