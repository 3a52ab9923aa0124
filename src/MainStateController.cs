/*
 * Drives the world-select menu. On enable it plays menu music and scrolls to a newly unlocked
 * world if there is one; otherwise it may show a rating prompt or an ad, depending on the previous
 * state. It then subscribes to world navigation events and swipe gestures and refreshes the view.
 * Each world change shows or hides the menu buttons and tweens WorldSelectManager.worldIndex from
 * the last displayed index to the current one. When the tween completes, it may play an unlock
 * animation or switch to INTRO. _showingUnlock blocks button navigation while an unlock is being
 * presented.
 */
using UnityEngine;
using System.Collections;

public class MainStateController : BaseStateController {
	/// <summary>
	/// Holds the last value the index tween reached, so a new tween starts from wherever the
	/// previous one stopped, e.g. from 1.4 toward 3.
	/// </summary>
	private float 	_oldWorldIndex = -1;
    private bool 	_showingUnlock;
	private GameObject _startButton;
	private GameObject _shopButton;
	private GameObject _settingButtons;
	private GameObject _worldScoreBoardContainer;
	private bool _initialAnimationShown;
	
	/// <summary>
	/// True when every world is completed but TUTORIAL_GAME_COMPLETED is not yet set. It blocks the
	/// rating prompt and sends the player to INTRO after the scroll.
	/// </summary>
	private bool _isFinalTutorialPending { get { return Singleton<WizardLevelManager>.Instance.allWorldsCompleted && !Singleton<VarManager>.Instance.GetVar<bool>("TUTORIAL_GAME_COMPLETED");	}}

	public MainStateController() {
	}
	
	
	protected override void _Init() {
		base._Init();
		
		_startButton = Singleton<WorldSelectManager>.Instance.startButton;
		_shopButton = Singleton<WorldSelectManager>.Instance.shopButton;
		_settingButtons = Singleton<WorldSelectManager>.Instance.settingButtons;
		_worldScoreBoardContainer = Singleton<WorldSelectManager>.Instance.worldScoreBoardContainer.gameObject;
		
		// Seeded with the current world so the first tween does not sweep up from -1.
		_oldWorldIndex = Singleton<WorldManager>.Instance.currentWorldIndex;
	}
	

	public override void Enable( string prevStateName, object data = null ) {
		// Only a boxed bool true counts; BASK and MISSION_UPDATE pass missionSkipShown here, and
		// any other data is treated as false.
		bool skipAds = (data != null && data is bool && (bool)data == true);
		
		Singleton<AudioManager>.Instance.PlayMusic ("MUSIC_MENU");
		_showingUnlock = false;
		
		// Priority order: a world unlock suppresses both rating and ad. After MISSION_UPDATE or
		// BASK, a rating prompt that is shown replaces the ad, and skipAds also suppresses it.
		// After INTRO or GAME, _ShowAd is always called.
		if( !_ShowWorldUnlock() ) {
			if( prevStateName == "MISSION_UPDATE" || prevStateName == "BASK" ) {
				if( !_CheckForRateUs() && !skipAds ) {
					_ShowAd();
				}
			}
			else if( prevStateName == "INTRO" || prevStateName == "GAME" ) {
				_ShowAd();
			}
		}

		// Reset so the first refresh of each visit uses the ShowDelayed movements.
		_initialAnimationShown = false;
		
		Singleton<EventManager>.Instance.AddEventListener( GameEvent.START_WORLD, _HandleStartWorld );
		Singleton<EventManager>.Instance.AddEventListener( GameEvent.NEXT_WORLD, _HandleNextWorld );
		Singleton<EventManager>.Instance.AddEventListener( GameEvent.PREV_WORLD, _HandlePrevWorld );
		FingerGestures.OnGestureEvent += _HandleGesture;
		
		Singleton<EventManager>.Instance.AddEventListener( "SelectedWorld", _HandleWorldChange );
		Singleton<EventManager>.Instance.AddEventListener( GameEvent.WORLD_UNLOCK_SHOWN, _HandleWorldUnlockShown );
		
		// Called with a null event to lay out the buttons and start the index tween for the
		// current world at once.
		_HandleWorldChange(null);
		Singleton<TutorialsManager>.Instance.UpdateCurrentTutorial(true);
	}
	
	public override void Disable( string prevStateName  ) {		
		FingerGestures.OnGestureEvent -= _HandleGesture;
		iTween.Stop( gameObject );
		
		if( Singleton<EventManager>.exists ) {
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.START_WORLD, _HandleStartWorld );
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.NEXT_WORLD, _HandleNextWorld );
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.PREV_WORLD, _HandlePrevWorld );
			Singleton<EventManager>.Instance.RemoveEventListener( "SelectedWorld", _HandleWorldChange );
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.WORLD_UNLOCK_SHOWN, _HandleWorldUnlockShown );
		}
	}
	
	
	private void _PreviousWorld() {
		if( Singleton<WorldManager>.Instance.hasPreviousWorld ) {
			Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.SWOOSH) );
			Singleton<WorldManager>.Instance.SelectPrevWorld();
		}
	}
	
	private void _NextWorld() {
		if( Singleton<WorldManager>.Instance.hasNextWorld ) {
			Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.SWOOSH) );
			Singleton<WorldManager>.Instance.SelectNextWorld();
		}
	}
	
	/// <summary>
	/// Steps one world at a time toward the newly unlocked index. For example, current 1 and unlock
	/// 3 gives two _NextWorld calls, each dispatching SWOOSH. The loop counts with a local counter,
	/// so it runs exactly |diff| times. Returns true so Enable skips the rating prompt and the ad.
	/// </summary>
	private bool _ShowWorldUnlock() {
		int unlockWorldIndex = Singleton<WorldManager>.Instance.newlyUnlockedWorldIndex;
		
		if( unlockWorldIndex > -1 ) {
			_showingUnlock = true;
			
			int currentIndex = Singleton<WorldManager>.Instance.currentWorldIndex;
			int diff = unlockWorldIndex - currentIndex;
			
			
			while( currentIndex != unlockWorldIndex ) {
				if( diff > 0 ) {
					_NextWorld();
					currentIndex++;
				} 
				else {
					_PreviousWorld();
					currentIndex--;
				}
			}
			
			return true;
		}
		
		return false;
	}
	
	private bool _CheckForRateUs() {
		if( _isFinalTutorialPending ) {
			return false;
		}

		// The rating prompt is considered only once WORLD_2 holds at least 1. The result is
		// RatingsManager's answer, which Enable uses to decide whether to skip the ad.
		int world2Level = Singleton<VarManager>.Instance.GetVar<int>("WORLD_2");
		bool canShowRateUs = world2Level >= 1;
		
		if( canShowRateUs ) {
			Debug.Log ("Asking For Rating");
			
			string title = Singleton<LanguageManager>.Instance.GetById( "RATE_POPUP_TITLE" );
			string text = Singleton<LanguageManager>.Instance.GetById( "RATE_POPUP_TEXT" );
			return Singleton<RatingsManager>.Instance.CheckForRating( title, text );
		}
		
		return false;
	}
	

	private void _ShowAd() {
		
		bool isVarAvaiable = false;
		// An ad is shown only when the remove-ads var exists and is false; if the var is missing,
		// no ad is shown.
		isVarAvaiable = Singleton<VarManager>.Instance.HasVar( "wa_iap_remove_ads" );
		
		if( isVarAvaiable ) {

			bool canShowAd =  !Singleton<VarManager>.Instance.GetVar<bool>( "wa_iap_remove_ads" );
			
			if( canShowAd )
				Singleton<AdManager>.Instance.ShowAd();
		}
	}
	
	
	private void _HandleWorldChange( BaseEvent evt ) {
		World currentWorld = Singleton<WorldManager>.Instance.currentWorld;
		
		// Three cases. An unlocked world whose unlock was shown brings in all four elements
		// (delayed the first time). An unlocked world whose unlock is still pending hides all
		// four. A locked world hides only the start button and brings in the others with a delay
		// the first time.
		if( currentWorld.unlocked && currentWorld.unlockShown ) {
			
			if( !_initialAnimationShown ) {
				StateChangeMovement.MoveExternal( _startButton, "ShowDelayed", false );
				StateChangeMovement.MoveExternal( _shopButton, "ShowDelayed", false );
				StateChangeMovement.MoveExternal( _settingButtons, "ShowDelayed", false);
				StateChangeMovement.MoveExternal( _worldScoreBoardContainer, "ShowDelayed", false);
				_initialAnimationShown = true;
			} else {
				StateChangeMovement.MoveExternal( _startButton, "Show", false );
				StateChangeMovement.MoveExternal( _shopButton, "Show", false );
				StateChangeMovement.MoveExternal( _settingButtons, "Show", false );
				StateChangeMovement.MoveExternal( _worldScoreBoardContainer, "Show", false );
			}
			
		}
		else {
			StateChangeMovement.MoveExternal( _startButton, "Hide", false );
			
			if( currentWorld.unlocked && !currentWorld.unlockShown ) {
				StateChangeMovement.MoveExternal( _shopButton, "Hide", false );
				StateChangeMovement.MoveExternal( _settingButtons, "Hide", false);
				StateChangeMovement.MoveExternal( _worldScoreBoardContainer, "Hide", false);
			}
			else if (!_initialAnimationShown) {
				StateChangeMovement.MoveExternal( _shopButton, "ShowDelayed", false );
				StateChangeMovement.MoveExternal( _settingButtons, "ShowDelayed", false);
				StateChangeMovement.MoveExternal( _worldScoreBoardContainer, "ShowDelayed", false);
				_initialAnimationShown = true;
			}
		}
		
		float worldIndex = Singleton<WorldManager>.Instance.currentWorldIndex;
		// Stops the running index tween first; because _oldWorldIndex tracks the tweened value,
		// the new tween continues from the current position.
		iTween.Stop( gameObject );
		
		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add( "from", _oldWorldIndex );
		tweenArgs.Add( "to", worldIndex );
		tweenArgs.Add( "time", 0.5f );
		tweenArgs.Add( "onupdate", "_HandleIndexUpdate" );
		tweenArgs.Add( "onupdatetarget", gameObject );
		tweenArgs.Add( "oncomplete", "_HandleIndexUpdateComplete" );
		tweenArgs.Add( "oncompletetarget", gameObject );
		tweenArgs.Add( "easetype", iTween.EaseType.easeInOutCubic );
		
		iTween.ValueTo( gameObject, tweenArgs );
	}
	
	private void _HandleWorldUnlockShown( BaseEvent evt ) {
		_showingUnlock = false;
		_HandleWorldChange(null);
		
		// After an unlock, WORLD_6 starts the endless tutorial through INTRO unless
		// TUTORIAL_ENDLESS is set; otherwise the rating prompt may appear.
		if (Singleton<WorldManager>.Instance.currentWorld.id == "WORLD_6" && !Singleton<VarManager>.Instance.GetVar<bool>("TUTORIAL_ENDLESS"))
		{
			Singleton<StateManager>.Instance.state = "INTRO";
		}
		else {
			_CheckForRateUs();
		}
	}

	private void _HandleIndexUpdate( float index ) {
		_oldWorldIndex = index;
		Singleton<WorldSelectManager>.Instance.worldIndex = index;
	}
	
	private void _HandleIndexUpdateComplete() {
		World currentWorld = Singleton<WorldManager>.Instance.currentWorld;

		// Once the scroll settles, an unlocked world whose unlock is pending plays its unlock
		// animation; otherwise a pending final tutorial switches to INTRO. WORLD_CHANGE_COMPLETE
		// is dispatched in every case.
		if( currentWorld.unlocked && !currentWorld.unlockShown ) {
			Singleton<WorldSelectManager>.Instance.floor.currentWorldRenderer.PlayUnlockAnimation();
		}
		else if(_isFinalTutorialPending) {
			Singleton<StateManager>.Instance.state = "INTRO";
		}

		Singleton<EventManager>.Instance.DispatchEvent( new GameEvent( GameEvent.WORLD_CHANGE_COMPLETE ) );
	}
	
	private void _HandleStartWorld( BaseEvent evt ) {
		// Starting requires no open popup and a world that is unlocked with its unlock already
		// shown.
		if( Singleton<PopupManager>.Instance.openPopupCount > 0 ) return;
		if( !Singleton<WorldManager>.Instance.currentWorld.unlocked || !Singleton<WorldManager>.Instance.currentWorld.unlockShown ) return;
		
		Singleton<StateManager>.Instance.state = "INTRO";
	}
	
	private void _HandlePrevWorld( BaseEvent evt ) {
		if( !_showingUnlock ) _PreviousWorld();
	}
	
	private void _HandleNextWorld( BaseEvent evt ) {
		if( !_showingUnlock ) _NextWorld();
	}
	

	private void _HandleGesture( Gesture gesture ) {
		if( gesture is SwipeGesture ) {
			SwipeGesture swipeGesture = (gesture as SwipeGesture);
			
			// A swipe right goes to the previous world and a swipe left to the next; other
			// directions do nothing.
			switch( swipeGesture.Direction ) {
				case FingerGestures.SwipeDirection.Right:
				case FingerGestures.SwipeDirection.UpperRightDiagonal:
				case FingerGestures.SwipeDirection.LowerRightDiagonal:
					_PreviousWorld();
					break;
					
				case FingerGestures.SwipeDirection.Left:
				case FingerGestures.SwipeDirection.UpperLeftDiagonal:
				case FingerGestures.SwipeDirection.LowerLeftDiagonal:
					_NextWorld();
					break;
			}
		}
	}
	
}
