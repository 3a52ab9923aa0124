/*
 * Shows the panel at game start, unless a tutorial is active. It hides the panel when a brick is
 * first placed, dropped or discarded, or when the game is over or ends. Its game-level listeners
 * live as long as the object. The three brick listeners are added on each START_GAME and removed
 * by the first brick event or the end of the game, so only the first brick of a game hides the
 * panel. Hidden sits at local x -200, shown at x 0, and each move takes 0.2 s.
 */
using System.Collections;
using UnityEngine;

public class ConsumablesPanel : MonoBehaviour {

    private const int HIDDEN_X = -200;
    private const int SHOWN_X = 0;

    private void Start() {
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.START_GAME, _HandleGameStart);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.GAME_OVER, _HandleEndGame);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.END_GAME, _HandleEndGame);
    }

    private void OnDestroy() {
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.START_GAME, _HandleGameStart);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.GAME_OVER, _HandleEndGame);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.END_GAME, _HandleEndGame);
            // Brick listeners are removed here too, in case the object is destroyed mid-game while
            // they are still registered.
            _RemoveBrickEventListeners();
        }
    }

    private void _RemoveBrickEventListeners() {
        // This helper is also called from event handlers, so it carries its own existence check.
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_PLACED, _HandleBrickSpawned);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_DROPPED, _HandleBrickSpawned);
            Singleton<EventManager>.Instance.RemoveEventListener(GameEvent.BRICK_DISCARDED, _HandleBrickSpawned);    
        }
    }

    private void _HandleGameStart(BaseEvent evt) {
        if (!Singleton<TutorialsManager>.Instance.hasActiveTutorial) {
            _Show();
        }
        // Brick listeners are added even when a tutorial keeps the panel hidden. The first brick
        // event then just moves it to the hidden x again.
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_PLACED, _HandleBrickSpawned);
        Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_DROPPED, _HandleBrickSpawned);
		Singleton<EventManager>.Instance.AddEventListener(GameEvent.BRICK_DISCARDED, _HandleBrickSpawned);
    }

    private void _HandleEndGame(BaseEvent evt) {
        _Hide();
        _RemoveBrickEventListeners();
    }

    /// <summary>
    /// Any of the three brick events ends up here. Removing all three together makes the hide
    /// happen once per game.
    /// </summary>
    private void _HandleBrickSpawned(BaseEvent evt) {
        _Hide();
        _RemoveBrickEventListeners();
    }

    private void _Hide(bool instant = false) {
        var tween = new Hashtable();
        tween.Add("time", instant ? 0f : 0.2f);
        tween.Add("islocal", true);
        tween.Add("x", HIDDEN_X);
        iTween.MoveTo(gameObject, tween);
    }

    private void _Show(bool instant = false) {
        var tween = new Hashtable();
        tween.Add("time", instant ? 0f : 0.2f);
        tween.Add("islocal", true);
        tween.Add("x", SHOWN_X);
        iTween.MoveTo(gameObject, tween);
    }
}
