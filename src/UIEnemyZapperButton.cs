using System;
using UnityEngine;

/// <summary>
/// The zapper boost button: shown while an enemy is present, or while a tutorial forces it, where a
/// press is handed to the tutorial instead of zapping.
/// </summary>
public class UIEnemyZapperButton : UIPerkButton
{
	public event Action PressedDuringTutorial;

	// The part that is shown and hidden.
	public GameObject button;

	private bool _forced;
	private bool _enemyPresent;

	void Start()
	{
		(perk as EnemyBlockerPerk).EnemyPresentChanged += _HandleEnemyPresentChanged;
		_UpdateVisible();
	}

	void OnDestroy()
	{
		if (perk != null) {
			(perk as EnemyBlockerPerk).EnemyPresentChanged -= _HandleEnemyPresentChanged;
		}
	}

	public void ForceShow()
	{
		_forced = true;
		_UpdateVisible();
	}

	public void ForceHide()
	{
		_forced = false;
		_UpdateVisible();
	}

	protected override void OnClick()
	{
		if (_forced) {
			if (PressedDuringTutorial != null) {
				PressedDuringTutorial();
			}
		} else if (_enemyPresent) {
			base.OnClick();
		}
	}

	private void _HandleEnemyPresentChanged(bool present)
	{
		_enemyPresent = present;
		_UpdateVisible();
	}

	private void _UpdateVisible()
	{
		button.SetActive(_forced || _enemyPresent);
	}
}
