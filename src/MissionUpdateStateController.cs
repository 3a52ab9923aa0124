/*
 * Plays out mission completion after a round. Enable reads missionSkipShown, fetches the missions
 * to finish for SelectedWorld and hooks the current world list's mission renderers. Finishing
 * starts one second after the curtain opens (when coming from BASK) or after the list container's
 * Show movement completes. Missions are finished one at a time: _FinishMission removes the first
 * mission and calls Finish on the renderers showing it, and a renderer's animated-in or
 * no-new-mission event calls _FinishMission again. When the list is empty, or the world's final
 * level is completed on level-up, the state changes to MAIN.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionUpdateStateController : BaseStateController {
	private WorldItemListContainer _worldItemListContainer;
	private StateChangeMovement	_listContainerMovementShow;
	private MissionRenderer[] _missionRenderers;
	private List<Mission> _missionsToFinish;
    /// <summary>
    /// Passed on to MAIN as state data so it can skip its ad.
    /// </summary>
    private bool _missionSkipShown;
	
	public MissionUpdateStateController() {
	}
	
	
	protected override void _Init() {
		base._Init();
		
		_worldItemListContainer = Singleton<WorldSelectManager>.Instance.worldItemListContainer;
	}
	

	public override void Enable( string prevStateName, object data = null) {
		base.Enable( prevStateName, data );
		_missionSkipShown = data != null && data is bool && (bool)data == true;
		
		Singleton<AudioManager>.Instance.PlayMusic ("MUSIC_MENU");
		_missionsToFinish = Singleton<MissionManager>.Instance.GetMissionsToFinish( Singleton<VarManager>.Instance.GetVar<string>( "SelectedWorld" ) );

		_UpdateMissionRenderers();

		if (prevStateName == "BASK")
		{
			Singleton<EventManager>.Instance.AddEventListener( GameEvent.CURTAIN_OPENED, _HandleCurtainOpened );
		}
		else {
			// The Show movement is found by label; if several match, the last one wins.
			StateChangeMovement[] allMovements = _worldItemListContainer.GetComponents<StateChangeMovement>();
			
			foreach( StateChangeMovement curMovement in allMovements ) {
				if( curMovement.label == "Show" ) {
					_listContainerMovementShow = curMovement;
				}
			}

			if( _listContainerMovementShow != null ) {
				// Removed again in Disable.
				_listContainerMovementShow.movementComplete += _HandleListContainerShown;
			}
		}

		Singleton<EventManager>.Instance.AddEventListener( GameEvent.LEVEL_UP_COMPLETED, _HandleWorldLevelUpComplete );
	}
	
	
	public override void Disable( string prevStateName  ) {
		_CleanUpMissionRenderers();
		
		if( _listContainerMovementShow != null ) {
			_listContainerMovementShow.movementComplete -= _HandleListContainerShown;
		}
		
		if( Singleton<EventManager>.exists ) {
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.CURTAIN_OPENED, _HandleCurtainOpened );
			Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.LEVEL_UP_COMPLETED, _HandleWorldLevelUpComplete );
		}
	}
	
	
	private void _UpdateMissionRenderers() {
		// Unhooks the previous renderers before taking the current list's array, so no old
		// renderer keeps calling in.
		if( _missionRenderers != null ) _CleanUpMissionRenderers();
		_missionRenderers = _worldItemListContainer.currentWorldItemList.missionRenderers;
		
		if( _missionRenderers != null ) {
			foreach( MissionRenderer missionRenderer in _missionRenderers ) {
				missionRenderer.OnMissionAnimatedIn += _HandleAnimatedIn;
				// Both events lead to the next mission, so a renderer with nothing new does not
				// stall the chain.
				missionRenderer.OnNoNewMissionAvailable += _HandleAnimatedIn;
			}
		}
	}
	
	private void _CleanUpMissionRenderers() {
		if( _missionRenderers != null ) {
			foreach( MissionRenderer missionRenderer in _missionRenderers ) {
				_CleanUpMissionRenderer( missionRenderer );
			}
		}
		
		_missionRenderers = null;
	}
	
	private void _CleanUpMissionRenderer( MissionRenderer missionRenderer ) {
		missionRenderer.OnMissionAnimatedIn -= _HandleAnimatedIn;
		missionRenderer.OnNoNewMissionAvailable -= _HandleAnimatedIn;
	}
	
	
	private void _FinishMission() {
		// An empty list ends the state.
		if( _missionsToFinish.Count == 0) {
			Singleton<StateManager>.Instance.ChangeState( "MAIN", _missionSkipShown );
			return;
		}
		
		// For example, with [A, B], A is removed and its renderers finish it; their event then
		// finishes B, and the next call finds the list empty and goes to MAIN.
		Mission mission = _missionsToFinish[0];
		_missionsToFinish.Remove( mission );
		
		foreach( MissionRenderer missionRenderer in _missionRenderers ) {
			if( missionRenderer.mission != null && missionRenderer.mission.id == mission.id ) {
				missionRenderer.Finish( false );
			}
		}
	}
	
	private void _DoFinishMission() {
		// Waits one second after the curtain opens or the list appears before finishing the first
		// mission.
		Invoke( "_FinishMission", 1 );
	}
	
	private void _HandleWorldLevelUpComplete( BaseEvent evt ) {
		// Completing the world's final level skips any remaining missions and goes straight to
		// MAIN.
		if( Singleton<WorldManager>.Instance.currentWorld.finalLevelCompleted ) {
			Singleton<StateManager>.Instance.ChangeState( "MAIN", _missionSkipShown);
		}
	}

	private void _HandleListContainerShown( StateChangeMovement stm ) {
		_DoFinishMission();
	}
	
	private void _HandleCurtainOpened( BaseEvent evt ) {
		Singleton<EventManager>.Instance.RemoveEventListener( GameEvent.CURTAIN_OPENED, _HandleCurtainOpened );
		_DoFinishMission();
	}
	
	private void _HandleAnimatedIn ( MissionRenderer missionRenderer ) {
		_FinishMission();
	}
}
