/*
 * Shows a brick counter only while a mission tracked under "BricksInTower_MaxInGame" is active. At
 * game start it hides any old counter and, if that mission exists, waits for the first placed
 * brick to create one. A counter is removed by hiding it, and its HideCompleted event drives
 * destruction, so _brickCounter holds at most one counter. The start, game-over and end-game
 * listeners live as long as the component. The brick and mission listeners are added for each game
 * and removed on game over, on end game, or when the mission disappears.
 */
using UnityEngine;

public class BrickCounterController : MonoBehaviour {
    private BrickCounter _brickCounter;

    void Awake() {
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleGameStart);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleGameOver);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME, _HandleEndGame);
    }

    private void OnDestroy() {
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleGameStart);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleGameOver);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.END_GAME, _HandleEndGame);
        }

        _DetroyBrickCounter();
        _RemoveEventListeners();
    }

    private void _RemoveEventListeners() {
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_PLACED, _HandleBrickPlaced);
            Singleton<EventManager>.Instance.RemoveEventListener(MissionEvent.COMPLETED, _HandleMissionUpdated);
            Singleton<EventManager>.Instance.RemoveEventListener(MissionEvent.FAILED, _HandleMissionUpdated);
        }
    }

    void _Show() {
        if (_brickCounter != null) {
            // Replacing an existing counter destroys it first and drops its HideCompleted
            // subscription, so only one instance stays alive.
            _DetroyBrickCounter();
        }

        GameObject brickCountObj = Singleton<ResourceManager>.Instance.InstantiateByName("BRICK_COUNTER", Vector3.zero, gameObject);
        brickCountObj.transform.localPosition = Vector3.zero;
        _brickCounter = brickCountObj.GetComponent<BrickCounter>();
        _brickCounter.HideCompleted += _HandleHideComplete;
    }

    void _Hide(bool instant = false) {
        if (_brickCounter != null) {
            _brickCounter.Hide(instant);
        }
    }

    void _DetroyBrickCounter() {
        if (_brickCounter != null) {
            _brickCounter.HideCompleted -= _HandleHideComplete;
            Destroy(_brickCounter.gameObject);
            _brickCounter = null;
        }
    }

    void _HandleGameStart(BaseEvent evt) {
        _Hide(true);

        if (Singleton<MissionManager>.Instance.HasMissionWithVarName("BricksInTower_MaxInGame")) {
            Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_PLACED, _HandleBrickPlaced);
            Singleton<EventManager>.Instance.AddEventListener(MissionEvent.COMPLETED, _HandleMissionUpdated);
            Singleton<EventManager>.Instance.AddEventListener(MissionEvent.FAILED, _HandleMissionUpdated);
        }        
    }

    void _HandleBrickPlaced(BaseEvent evt) {
        // Removed at once so only the first placed brick of a game creates the counter; the
        // mission listeners stay subscribed.
        Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_PLACED, _HandleBrickPlaced);
        _Show();
    }

    void _HandleGameOver(BaseEvent evt) {
        _RemoveEventListeners();
        _Hide(false);
    }

    void _HandleEndGame(BaseEvent evt) {
        _RemoveEventListeners();
        _Hide(true);
    }

    void _HandleMissionUpdated(BaseEvent evt = null) {
        // Completed and failed both re-check the mission list, and the counter stays up only while
        // that mission is still present.
        if (!Singleton<MissionManager>.Instance.HasMissionWithVarName("BricksInTower_MaxInGame")) {
            _RemoveEventListeners();
            _Hide(false);
        }
    }

    void _HandleHideComplete() {
        _DetroyBrickCounter();
    }
}
