/*
 * Slides this panel sideways in step with game state changes from the EventManager. It subscribes
 * in Awake and unsubscribes in OnDestroy. START, MAIN and INTRO snap it at once to local x 100.
 * GAME slides it to local x -65 over 0.2 s. Any other state leaves it where it is.
 */
using System.Collections;
using UnityEngine;

public class BoostButtonsPanel : MonoBehaviour {

    private const int HIDDEN_X = 100;
    private const int SHOWN_X = -65;

    private void Awake() {
        // Subscribing in Awake rather than Start means state changes dispatched before this
        // object's Start are already received.
        Singleton<EventManager>.Instance.AddEventListener(StateEvent.CHANGE, _HandleStateChange);
    }

    private void Start() {
    }

    private void OnDestroy() {
        // Removal is skipped when the EventManager singleton no longer exists.
        if (Singleton<EventManager>.exists) {
            Singleton<EventManager>.Instance.RemoveEventListener(StateEvent.CHANGE, _HandleStateChange);
        }
    }

    private void Update() {

    }

    private void _HandleStateChange(BaseEvent evt) {
        // Every CHANGE event must be a StateEvent; any other type makes the as-cast null, and
        // reading stateName then throws.
        var newState = (evt as StateEvent).stateName;
        switch (newState) {
            case StateManager.START:
            case StateManager.MAIN:
            case StateManager.INTRO:
                Hide(true);
                break;
            case StateManager.GAME:
                Show();
                break;
        }
    }

    private void Hide(bool instant = false) {
        var tween = new Hashtable();
        // A time of 0 makes iTween place the panel at the target straight away instead of
        // animating.
        tween.Add("time", instant ? 0f : 0.2f);
        tween.Add("islocal", true);
        tween.Add("x", HIDDEN_X);
        iTween.MoveTo(gameObject, tween);
    }

    private void Show(bool instant = false) {
        var tween = new Hashtable();
        tween.Add("time", instant ? 0f : 0.2f);
        tween.Add("islocal", true);
        tween.Add("x", SHOWN_X);
        iTween.MoveTo(gameObject, tween);
    }
}
