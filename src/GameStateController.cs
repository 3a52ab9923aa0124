/*
 * Base for in-game states. While enabled, it pauses the game and hides the pause button when a
 * popup opens, and shows the button again once no popup is left open. On each update it ends the
 * round when Health drops to zero or below, by dispatching GAME_OVER and switching to PLACE_ROOF.
 * Enable also sets RotationAllowed to 1.
 */
using UnityEngine;

public class GameStateController : BaseStateController {

	public GameStateController() {
	}

	public override void Enable( string prevStateName, object data = null ) {
		base.Enable( prevStateName, data );
		
		Singleton<EventManager>.Instance.AddEventListener( PopupEvent.OPEN, _HandlePopupOpen );
		Singleton<EventManager>.Instance.AddEventListener( PopupEvent.CLOSED, _HandlePopupClosed );
		
		Singleton<VarManager>.Instance.SetVar<int>("RotationAllowed", 1);

	}

	public override void Disable( string prevStateName ) {
		if( Singleton<EventManager>.exists ) {
			Singleton<EventManager>.Instance.RemoveEventListener( PopupEvent.OPEN, _HandlePopupOpen );
			Singleton<EventManager>.Instance.RemoveEventListener( PopupEvent.CLOSED, _HandlePopupClosed );
		}
	}
	
	public override void UpdateController() {
		// No health check runs while paused, so a popup holds off game over.
		if( Singleton<GameManager>.Instance.paused ) return;
		
		if( Singleton<VarManager>.Instance.GetVar<int>( "Health" ) <= 0 ) {
			Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.GAME_OVER) );
			Singleton<StateManager>.Instance.state = "PLACE_ROOF";
		}
	}

	private void _HandlePopupOpen( BaseEvent evt ) {
		Singleton<GameManager>.Instance.paused = true;
		Singleton<EventManager>.Instance.DispatchEvent( new GameEvent( GameEvent.HIDE_PAUSE_BUTTON ) );
	}
	
	private void _HandlePopupClosed( BaseEvent evt ) {
		// Using <= 0 means the button comes back only after the last popup has closed. Unpausing
		// is not done here.
		if( Singleton<PopupManager>.Instance.openPopupCount <= 0 ) Singleton<EventManager>.Instance.DispatchEvent( new GameEvent( GameEvent.SHOW_PAUSE_BUTTON ) );
	}	
}
