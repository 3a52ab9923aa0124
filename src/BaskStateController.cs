/*
 * Runs the end-of-round screen. On enable it announces the game's end, builds a message panel
 * under the "Top" object showing the coins earned, and after 0.75 s slides the panel in and counts
 * the tower height label up from 0 to the round's best score with an iTween value tween. While the
 * screen is up, the character waves at random intervals. A share request takes a screenshot, or
 * reuses one already taken, then flashes and opens a share popup. A NEXT event closes the curtain,
 * and once it has closed the game is reset and the state changes to MISSION_UPDATE or MAIN.
 * Disable removes every listener, destroys the created objects, cancels pending Invokes and stops
 * the tweens.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaskStateController : BaseStateController {

	public BaskStateController() { }

	private UnityEngine.GameObject _msg;
    private GameObject _coinsEarnedLabel;
	private GameObject _towerHeightLabel;
	/// <summary>
	/// Enable places the panel at -X_OFFSET, and _StartEndSequence passes the same value to
	/// _MoveUIElement for the slide-in, so both uses depend on this one constant.
	/// </summary>
	const int X_OFFSET = 850;
	/// <summary>
	/// True from a share request until the share popup closes; while set, NEXT and further share
	/// requests are ignored.
	/// </summary>
	private bool _sharing;
	/// <summary>
	/// Set once a screenshot has been saved, so later share requests reuse ScreenshotManager's
	/// stored file path instead of capturing again.
	/// </summary>
	private bool _screenshotAvailable;
	private FloatingCharacterPositioner _characterPositioner;
	/// <summary>
	/// Held only so Disable can destroy the flash object.
	/// </summary>
	private GameObject _cameraFlash;

	public override void Enable (string prevStateName, object data = null) {
		Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.END_GAME) );
		Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.NORMAL_GAME_ENDED) );
		
		// CURTAIN_CLOSED and PopupEvent.CLOSED are subscribed later, on demand, but Disable
		// removes them too in case the state ends mid-flow.
		Singleton<EventManager>.Instance.AddEventListener( GameEvent.NEXT, _HandleNext );
		Singleton<EventManager>.Instance.AddEventListener( MenuEvent.SHARE_REQUEST, _HandleShareRequest );
		
		_zoomCamera.gameOver();
		
		// May be null if the scene has no positioner; _CharacterWave and _TakeScreenshot check for
		// this before waving.
		_characterPositioner = (FloatingCharacterPositioner)UnityEngine.Object.FindObjectOfType(typeof(FloatingCharacterPositioner));
		
		_msg = Singleton<ResourceManager>.Instance.InstantiateByName( "BASK_MESSAGE" );
		_msg.transform.parent = GameObject.Find( "Top" ).transform;
		// The panel starts shifted left by X_OFFSET, and the delayed sequence moves it back.
		_msg.transform.localPosition = new Vector3( -X_OFFSET, 0, 0 );
		_msg.transform.localScale = new Vector3( 1, 1, 1 );
		WBTools.AddFontChanger(_msg);
		
						
		_coinsEarnedLabel = WBTools.FindChildByName( _msg, "Content/CoinsEarnedLabel" );
		// The label is the localized prefix, a space, then the CoinsEarned var, e.g. prefix + "
		// 120".
		_coinsEarnedLabel.GetComponent<UILabel>().text = LanguageManager.Gets( "YOUVE_EARNED_BASK" ) + " " + Singleton<VarManager>.Instance.GetVar<int>( "CoinsEarned" );
		
		_towerHeightLabel = WBTools.FindChildByName( _msg, "Content/TowerHeightLabel" );
		// Placeholder until the score tween overwrites it on every update.
		_towerHeightLabel.GetComponent<UILabel>().text = "0m!";
		
		
		// Reset on each entry so screenshot and share state from an earlier visit do not carry
		// over.
		_sharing = false;
		_screenshotAvailable = false;
		
		// Delayed by name; CancelInvoke in Disable drops it if the state is left within 0.75 s.
		Invoke("_StartEndSequence", 0.75f);
	}
     
	void _StartEndSequence()
	{
		_MoveUIElement(WBTools.FindChildByName(_msg, "Content"), X_OFFSET);
		
		Singleton<EventManager>.Instance.DispatchEvent( new EffectEvent(EffectEvent.SHOW_DRIFTING_MESSAGE) );
		
		// Counts from 0 to Score_MaxInGame over 1 s after a 0.5 s delay. iTween calls the
		// callbacks on this gameObject by the method names given here, so these strings must match
		// the methods below.
		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("from", 0);
		tweenArgs.Add("to", Singleton<VarManager>.Instance.GetVar<float>("Score_MaxInGame"));
		tweenArgs.Add("time", 1);
		tweenArgs.Add("delay", 0.5f);	
		tweenArgs.Add("onstarttarget", gameObject);
		tweenArgs.Add("onstart", "_ScoreTweenStartCallBack");
		tweenArgs.Add("onupdatetarget", gameObject);
		tweenArgs.Add("onupdate", "_ScoreTweenUpdateCallBack");
		tweenArgs.Add("oncompletetarget", gameObject);
		tweenArgs.Add("oncomplete", "_ScoreTweenCompleteCallBack");
		
		iTween.ValueTo(gameObject, tweenArgs);
		
		_CharacterWave();
	}

	/// <summary>
	/// Reschedules itself forever; the int overload of Random.Range excludes its maximum, so the
	/// next wave comes after 6, 7 or 8 s. The loop stops only through CancelInvoke, either when the
	/// share popup opens or in Disable.
	/// </summary>
	void _CharacterWave() {
		if(_characterPositioner) {
			CharacterAnimator characterAnimator = _characterPositioner.gameObject.GetComponent<CharacterAnimator>();
			
			characterAnimator.Wave();
		}

		Invoke("_CharacterWave", UnityEngine.Random.Range(6, 9));
	}

	private void _ScoreTweenStartCallBack()
	{
		Singleton<EventManager>.Instance.DispatchEvent( new EffectEvent( EffectEvent.START_SCORE_LOOP ) );
	}
	
	private void _ScoreTweenUpdateCallBack( float newValue )
	{
		// Truncates the tweened float, e.g. 12.7 shows "12m!".
		_towerHeightLabel.GetComponent<UILabel>().text = ((int)newValue).ToString() + "m!";
	}
	
	private void _ScoreTweenCompleteCallBack()
	{
		WBTools.FindChildByName( _msg, "Content/StarParticle").GetComponent<ParticleSystem>().Play();
		
		Singleton<EventManager>.Instance.DispatchEvent( new EffectEvent( EffectEvent.STOP_SCORE_LOOP ) );
		
		Singleton<AudioManager>.Instance.PlayMusic ("MUSIC_MENU");
	}
	
	
	
	public override void Disable (string prevStateName) {
		// Guarded because the EventManager singleton may already be gone during teardown.
		if( Singleton<EventManager>.exists ) {
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.NEXT, _HandleNext );
			Singleton<EventManager>.Instance.RemoveEventListener( MenuEvent.SHARE_REQUEST, _HandleShareRequest );
			
			// These two are subscribed only mid-flow; removing them here keeps a pending popup
			// close or curtain close from reaching this controller after it is disabled.
			Singleton<EventManager>.Instance.RemoveEventListener( PopupEvent.CLOSED, _HandlePopupClosed);
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.CURTAIN_CLOSED, _HandleCurtainClosed );
		}
		
		if(_characterPositioner) {
			_characterPositioner = null;
		}
		
		if(_msg != null) {
			UnityEngine.Object.Destroy (_msg);
			_msg = null;
		}
		
		if(_cameraFlash != null) {
			UnityEngine.Object.Destroy (_cameraFlash);
			_cameraFlash = null;
		}
		
		if( Singleton<ScreenshotManager>.exists ) {
			Singleton<ScreenshotManager>.Instance.CleanUpScreenshot();
		}
		
		// Cancels the delayed end sequence, the wave loop and any pending _OpenSharePopup.
		CancelInvoke();
		iTween.Stop( gameObject );
	}
	
	private void _HandleNext( BaseEvent evt ) {
		if(_sharing) {
			return;
		}
		
		// Subscribed before the dispatch, so a curtain that reports closing during the dispatch is
		// still handled. The handler unsubscribes itself.
		Singleton<EventManager>.Instance.AddEventListener( GameEvent.CURTAIN_CLOSED, _HandleCurtainClosed );
		Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.CLOSE_CURTAIN) );
	}
	
	private void _HandleCurtainClosed( BaseEvent evt ) {
		Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.CURTAIN_CLOSED, _HandleCurtainClosed );
		_GoToMain();
	}
	
	private void _HandleSkipMissionClosed ( BaseEvent evt ) {
		Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.CURTAIN_CLOSED, _HandleSkipMissionClosed );
		_GoToMain( true );
	}
	
	/// <summary>
	/// Order: base reset, RESET_GAME, then the state change. missionSkipShown is passed as state
	/// data, and MISSION_UPDATE and MAIN both read it as a bool.
	/// </summary>
	private void _GoToMain( bool missionSkipShown = false ) {
		_Reset();
		
		Singleton<EventManager>.Instance.DispatchEvent( new GameEvent(GameEvent.RESET_GAME) );
				
		if( Singleton<MissionManager>.Instance.hasMissionsToFinish ) Singleton<StateManager>.Instance.ChangeState( "MISSION_UPDATE", missionSkipShown);
		else Singleton<StateManager>.Instance.ChangeState( "MAIN", missionSkipShown);
	}
	
	
	/// <summary>
	/// The handler is attached before TakeScreenshot so the save event cannot be missed; the
	/// handler detaches itself when called.
	/// </summary>
	private void _TakeScreenshot( Action<string> screenshotSavedHandler ) {
		if(_characterPositioner)
		{
			CharacterAnimator characterAnimator = _characterPositioner.gameObject.GetComponent<CharacterAnimator>();
			
			characterAnimator.Wave();
		}
		
		Singleton<ScreenshotManager>.Instance.screenshotSaved += screenshotSavedHandler;
		Singleton<ScreenshotManager>.Instance.TakeScreenshot(string.Empty);
	}
	
	/// <summary>
	/// Also called directly when a screenshot already exists; in that case the -= has no
	/// subscription to remove, which C# treats as a no-op. The flash shows first, then the popup
	/// opens 0.8 s later.
	/// </summary>
	private void _HandleScreenshotTaken( string filePath ) {
		Singleton<ScreenshotManager>.Instance.screenshotSaved -= _HandleScreenshotTaken;
		
		_screenshotAvailable = true;
		_ShowFlash();
		
		Invoke("_OpenSharePopup", 0.8f);
	}
	
	private void _HandleShareRequest( BaseEvent evt ) {
		// Share requests are ignored unless the current state is BASK.
		if(Singleton<StateManager>.Instance.state != "BASK")
		{
			return;
		}

		if( !_sharing ) {
			_sharing = true;
			
			if( _screenshotAvailable ) {
				_HandleScreenshotTaken( Singleton<ScreenshotManager>.Instance.screenshotFilePath );
			}
			else {
				_TakeScreenshot( _HandleScreenshotTaken );
			}
		}
	}
	
	private void _OpenSharePopup() {
		Singleton<EventManager>.Instance.AddEventListener( PopupEvent.CLOSED, _HandlePopupClosed );
		Singleton<PopupManager>.Instance.openPopup( "Share", false );
		// Stops the wave loop while the popup is open; _HandlePopupClosed restarts it.
		CancelInvoke("_CharacterWave");
	}
	
	private void _ShowFlash() {
		_cameraFlash = Singleton<ResourceManager>.Instance.InstantiateByName("CAMERA_FLASH", new Vector3(), GameObject.Find("Center"));
		
		Singleton<EventManager>.Instance.DispatchEvent( new EffectEvent( EffectEvent.PHOTO_FLASH ) );
	}
	
	private void _HandlePopupClosed( BaseEvent evt ) {
		_sharing = false;
		Singleton<EventManager>.Instance.RemoveEventListener( PopupEvent.CLOSED, _HandlePopupClosed );
		// Waving resumes 3 to 6 s later, and only when no other popup is still open.
		if(Singleton<PopupManager>.Instance.openPopupCount == 0)
		{
			Invoke("_CharacterWave", UnityEngine.Random.Range(3, 7));
		}
	}
	
	private void _HandleShowGameCenter( BaseEvent evt ) {

	}
}
