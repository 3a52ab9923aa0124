/*
 * Base class for perks. UsePerk does nothing unless the perk is available; otherwise it runs the
 * subclass hooks _ConsumePerk and then _DispatchUsedEvent.
 */
using UnityEngine;

public class Perk : MonoBehaviour
{
	public System.Action<bool> availableChange;
	public BrickManager brickManager;
	public VarPicker varPicker = new VarPicker();
	
	private bool _available;
	
	void Start()
	{
		_ResetPerk();
	}
	
	public virtual void OnDestroy()
	{
		
	}

	public void UsePerk()
	{
		if ( !_available )
		{
			return;
		}
		
		_ConsumePerk();
		_DispatchUsedEvent();
	}
	
	/// <summary>
	/// EnablePerk and DisablePerk write the field directly, so availableChange is not raised. Only
	/// the available setter raises it, and it does so on every assignment.
	/// </summary>
	public void EnablePerk()
	{
		_available = true;
	}
	
	public void DisablePerk()
	{
		_available = false;
	}
	
	protected virtual void _DispatchUsedEvent()
	{
		Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.POWERUP_USED, varPicker.selected) );
	}
	
	protected virtual void _ResetPerk()
	{
		// This also skips the availableChange notification.
		_available = false;
	}	
	
	protected virtual void _ConsumePerk()
	{
		
	}
	
	protected virtual void _OnPerkConsumed()
	{
		// By default a consumed perk is simply reset to unavailable.
		_ResetPerk();
	}
	
	private void _OnAvailableChange()
	{
		if ( availableChange != null )
		{
			availableChange(_available);
		}
	}
	
	public bool available
	{
		get 
		{
			return _available;
		}
		set
		{
			_available = value;
			_OnAvailableChange();
		}
	}
}
