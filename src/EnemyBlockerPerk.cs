/*
 * Keeps this perk's availability in step with the enemy and the player's casting, and spends a
 * charge to zap the current enemy. Each subscribed handler updates one cached field and reruns
 * _CheckAvailable, which sets available and enemyPresent. Using the perk goes through Perk.UsePerk
 * into _ConsumePerk and then _DoBlockEnemy.
 */
using UnityEngine;

public class EnemyBlockerPerk : Perk 
{
	/// <summary>
	/// Raised with the current value on every assignment to enemyPresent, whether or not the value
	/// changed.
	/// </summary>
	public System.Action<bool> EnemyPresentChanged;
	
	private bool _playerCasting;
	private int varValue;
	private string enemyState;
	private bool _enemyPresent;
	
	void Start()
	{
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleStartGame);
		Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.CAST_EFFECT_STARTED, _HandleCastEffectStart);	
		Singleton<EventManager>.Instance.AddEventListener(CastEffectEvent.CAST_EFFECT_COMPLETE, _HandleCastEffectComplete);
		Singleton<EnemyManager>.Instance.EnemyStateChanged += _HandleEnemyStateChanged;
		
		// Registered under the var's own name, so any event dispatched with that name refreshes
		// the cached charge count.
		Singleton<EventManager>.Instance.AddEventListener(varPicker.selected, _HandleVarChanged);
		
		enemyState = Singleton<EnemyManager>.Instance.enemyState;
		varValue = Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected);
	}
	
	public override void OnDestroy()
	{
		if ( Singleton<EventManager>.exists)
		{
			Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleStartGame);
			Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.CAST_EFFECT_STARTED, _HandleCastEffectStart);	
			Singleton<EventManager>.Instance.RemoveEventListener(CastEffectEvent.CAST_EFFECT_COMPLETE, _HandleCastEffectComplete);
			Singleton<EventManager>.Instance.RemoveEventListener(varPicker.selected, _HandleVarChanged);
		}
		
		if ( Singleton<EnemyManager>.exists)
		{
			Singleton<EnemyManager>.Instance.EnemyStateChanged -= _HandleEnemyStateChanged;
		}
		
	}
	
	// Perk
	protected override void _ResetPerk()
	{
		_playerCasting = false;
		
		_CheckAvailable();
	}
	
	private void _CheckAvailable()
	{
		// Available only with at least one charge, no cast effect running, and the enemy in one of
		// the two waiting states. For example, varValue 2, not casting and state WAIT_TO_CAST give
		// true, while any other state or a null state gives false.
		available = ( varValue > 0 )	&&
					( _playerCasting == false) &&
					( enemyState != null ) &&
					( ( enemyState == "WAIT_TO_START" ) || ( enemyState == "WAIT_TO_CAST" ) );
					
		// this isnt exactly available...
		enemyPresent = ( enemyState != null );					
	}
	
	// Perk
	protected override void _ConsumePerk()
	{
		// Each early return leaves the charge untouched. Because this class overrides
		// _DispatchUsedEvent with an empty body, UsePerk sends no POWERUP_USED for this perk.
		if (Singleton<StateManager>.Instance.state != "GAME" && Singleton<StateManager>.Instance.state != "INTRO")
		{
			return;
		}
		
		if ( Singleton<EnemyManager>.Instance.currentEnemy == null )
		{
			return;
		}
		
		if (_playerCasting)
		{
			return;
		}

		if (Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected) > 0)
		{	
			Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.ENEMY_BLOCKER_USED, null ) );
			_DoBlockEnemy();
		}
	}
	
	private void _DoBlockEnemy()
	{
		 if ( Singleton<EnemyManager>.Instance.currentEnemy != null )
		 {
				Singleton<EnemyManager>.Instance.currentEnemy.Zapp();
		
				// Spends one charge and bumps the shared ManaUsed and ZapperUsed tallies; when the
				// charge count reaches 0, the perk is marked unavailable.
				Singleton<VarManager>.Instance.AddToVar<int>(varPicker.selected, -1);
				Singleton<VarManager>.Instance.AddToVar<int>("ManaUsed", 1);
				Singleton<VarManager>.Instance.AddToVar<int>("ZapperUsed", 1);
				
				if (Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected) == 0)
				{
					_OnPerkConsumed();
				}
		 }
		
		_CheckAvailable();
	}
	
	// Perk
	protected override void _DispatchUsedEvent()
	{
		// check parent if being implemented
	}
	
	private void _OnEnemyPresentChanged()
	{
		if ( EnemyPresentChanged != null )
		{
			EnemyPresentChanged( enemyPresent );
		}
	}
	
	private void _HandleVarChanged(BaseEvent evt)
	{
		varValue = Singleton<VarManager>.Instance.GetVar<int>(varPicker.selected);
		
		_CheckAvailable();
	}
	
	private void _HandleStartGame(BaseEvent evt)
	{
		_ResetPerk();
	}
	
	// Perk
	protected override void _OnPerkConsumed()
	{
		// Only clears available and leaves _playerCasting as it is, unlike the base version, which
		// resets the perk.
		available = false;
	}
	
	private void _HandleCastEffectStart(BaseEvent evt)
	{
		_playerCasting = true;
		
		_CheckAvailable();
	}
	
	private void _HandleCastEffectComplete(BaseEvent evt)
	{
		_playerCasting = false;
		
		_CheckAvailable();
	}
	
	private void _HandleEnemyStateChanged( string enemyStateIn )
	{
		enemyState = enemyStateIn;
		
		_CheckAvailable();
	}	
	
	/// <summary>
	/// Set by every _CheckAvailable call: true whenever an enemy state is known, regardless of
	/// charges or casting.
	/// </summary>
	public bool enemyPresent
	{
		set
		{
			_enemyPresent = value;
			
			_OnEnemyPresentChanged();
		}
		
		get
		{
			return _enemyPresent;
		}
	}
}
