/*
 * Handles the start of a round on top of the in-game base. Enable refreshes the tutorial and
 * starts the game, then either runs the active tutorial until it completes or waits for the first
 * brick to be placed, dropped or discarded. Either path switches the state to GAME. Disable undoes
 * whichever subscription was made.
 */
using UnityEngine;

public class IntroStateController : GameStateController {

	public IntroStateController() {
	}

	public override void Enable( string prevStateName, object data = null ) {
		base.Enable( prevStateName, data );

		// Runs before hasActiveTutorial is read below, which decides between the two paths.
		Singleton<TutorialsManager>.Instance.UpdateCurrentTutorial(false);

		_StartGame();

		if( Singleton<TutorialsManager>.Instance.hasActiveTutorial )
		{
			Singleton<TutorialsManager>.Instance.OnTutorialComplete += new TutorialsManager.TutorialsManagerHandler(HandleTutorialComplete);
			Singleton<TutorialsManager>.Instance.StartTutorials();
		} else {
			// Any of the three brick events ends the intro through the same handler.
			Singleton<EventManager>.Instance.AddEventListener( GameEvent.BRICK_PLACED, _HandleFirstBrickUsed );
			Singleton<EventManager>.Instance.AddEventListener( GameEvent.BRICK_DROPPED, _HandleFirstBrickUsed );
			Singleton<EventManager>.Instance.AddEventListener( GameEvent.BRICK_DISCARDED, _HandleFirstBrickUsed );
		}
	}

	public override void Disable( string prevStateName  ) {
		base.Disable( prevStateName );

		if( Singleton<EventManager>.exists ) {
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.BRICK_PLACED, _HandleFirstBrickUsed );
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.BRICK_DROPPED, _HandleFirstBrickUsed );
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.BRICK_DISCARDED, _HandleFirstBrickUsed );
		}

		// The tutorial is stopped only if one is still active when the state ends early.
		if( Singleton<TutorialsManager>.exists && Singleton<TutorialsManager>.Instance.hasActiveTutorial) {
			Singleton<TutorialsManager>.Instance.OnTutorialComplete -= HandleTutorialComplete;
			Singleton<TutorialsManager>.Instance.StopTutorials();
		}
	}

	void HandleTutorialComplete (TutorialsManager tutorialsManager)
	{
		Singleton<TutorialsManager>.Instance.OnTutorialComplete -= HandleTutorialComplete;
		Singleton<TutorialsManager>.Instance.StopTutorials();

		// Health is reset to the starting value before entering GAME, so that state's health check
		// does not start at zero and trigger game over.
		Singleton<VarManager>.Instance.SetVar<int>( "Health", Singleton<SettingsManager>.Instance.startHealth );
		Singleton<StateManager>.Instance.state = "GAME";
	}
	
	private void _HandleFirstBrickUsed( BaseEvent evt ) {
		Singleton<StateManager>.Instance.state = "GAME";
	}

}
