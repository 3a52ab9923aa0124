using UnityEngine;

/// <summary>
/// A boost button that uses its perk when clicked.
/// </summary>
public class UIPerkButton : MonoBehaviour
{
	public Perk perk;

	protected virtual void OnClick()
	{
		perk.UsePerk();
	}
}
