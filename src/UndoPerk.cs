/*
 * Lets the player take back the most recently placed brick at the cost of one charge. The list of
 * placed bricks follows BRICK_PLACED and BRICK_REMOVED events, and availability follows the
 * selected var through events named after it. Cast effect events only set a flag that blocks use.
 * UsePerk reaches _ConsumePerk, which picks the newest brick, announces UNDO_USED and schedules
 * _DoUndo 0.3 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class UndoPerk : Perk
{
	private List<Brick> _placedBricks;
	private Brick _brickToRemove;
	private bool _playerCasting;
	
	// Perk
	protected override void _ResetPerk()
	{
		_playerCasting = false;
		_CheckAvailable();
		_placedBricks = new List<Brick>();
	}
	
	private void _CheckAvailable()
	{
		// Availability here depends only on the charge count, not on casting or game state; those
		// are checked at use time.
		available = ( Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected) > 0 );
	}
	
	void Start()
	{
		_placedBricks = new List<Brick>();
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_REMOVED, _HandleBrickRemoved);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_PLACED, _HandleBrickPlaced);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleStartGame);
		Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.CAST_EFFECT_STARTED, _HandleCastEffectStart);	
		Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.CAST_EFFECT_COMPLETE, _HandleCastEffectComplete);	
		
		Singleton<EventManager>.Instance.AddEventListener(varPicker.selected, _HandleUndosChanged);
	}
	
	public override void OnDestroy()
	{
		if ( Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_REMOVED, _HandleBrickRemoved);
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_PLACED, _HandleBrickPlaced);		
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleStartGame);
			Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.CAST_EFFECT_STARTED, _HandleCastEffectStart);	
			Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.CAST_EFFECT_COMPLETE, _HandleCastEffectComplete);
			Singleton<EventManager>.Instance.RemoveEventListener(varPicker.selected, _HandleUndosChanged);
		}
	}
	
	private void _HandleUndosChanged(BaseEvent evt)
	{
		_CheckAvailable();
	}
	
	private void _HandleStartGame(BaseEvent evt)
	{
		_ResetPerk();
	}
	
	private void _HandleBrickPlaced(BaseEvent evt)
	{
		Brick brick = (Brick)evt.data;	
		_placedBricks.Add(brick);
	}
	
	private void _HandleBrickRemoved(BaseEvent evt)
	{
		Brick brick = (Brick)evt.data;	
		_placedBricks.Remove(brick);
	}
	
	// Perk
	protected override void _ConsumePerk()
	{
		if (Singleton<StateManager>.Instance.state != "GAME" && Singleton<StateManager>.Instance.state != "INTRO")
		{
			return;
		}
		
		if (_playerCasting)
		{
			return;
		}

		if (Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected) > 0)
		{	
			// Walks from the newest entry so the last placed brick is undone. Unity's null check
			// also skips bricks destroyed without a removal event.
			for ( int i = _placedBricks.Count-1; i >= 0 ; i-- )
			{
				Brick brick = _placedBricks[i];
							
				if ( brick != null )
				{
					_brickToRemove = brick;
					Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.UNDO_USED, brick ) );
					// Invoke finds _DoUndo by name, so renaming the method silently stops the
					// undo.
					Invoke("_DoUndo", 0.3f);
					break;
				}
			}
		}
	}
	
	private void _DoUndo()
	{
		// Rechecked because the brick may be destroyed during the delay.
		if ( _brickToRemove != null )
		{
			brickManager.RemoveBrick(_brickToRemove);
		
			// Spends one charge and bumps ManaUsed and UndoUsed; at 0 charges, the perk turns
			// unavailable.
			Singleton<VarManager>.Instance.AddToVar<int>(varPicker.selected, -1);
			Singleton<VarManager>.Instance.AddToVar<int>("ManaUsed", 1);
		Singleton<VarManager>.Instance.AddToVar<int>("UndoUsed", 1);
		
			if (Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected) == 0)
			{
				_OnPerkConsumed();
			}
		}
	}
	
	// Perk
	protected override void _OnPerkConsumed()
	{
		available = false;
	}
	
	// Perk
	protected override void _DispatchUsedEvent()
	{
		// check parent if being implemented
	}
	
	/// <summary>
	/// Unlike EnemyBlockerPerk, casting does not change available here.
	/// </summary>
	private void _HandleCastEffectStart(BaseEvent evt)
	{
		_playerCasting = true;
	}
	
	private void _HandleCastEffectComplete(BaseEvent evt)
	{
		_playerCasting = false;
	}
}
